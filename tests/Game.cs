using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the program does (PetMain on fresh PlayerPrefs), with the asset server
/// stand-in serving stubs/pet-assets on 127.0.0.1:8765 for the run, and drives it as a player would.
/// </summary>
public static class Game
{
    private static Process server;

    public static PetManager Pets { get { return PetManager.SharedPetManager(); } }
    public static PetModelManager Models { get { return PetModelManager.SharedPetModelManager(); } }

    public static void Start(bool fresh = true)
    {
        StartServer();
        Stop();
        if (fresh) PlayerPrefs.DeleteAll();
        PaymentManager.instance.answerPaid = false;
        new GameObject("Main").AddComponent<PetMain>();
        Application.RunFrames(1);
    }

    private static void Stop()
    {
        if (UIManager.instance != null)
        {
            foreach (string name in new[] { CheckPetUI.Name, PetUI.Name })
                if (Panel(name) != null) Panel(name).SendMessage("OnClose");
        }
        foreach (string name in new[] { "Main", "PetManagers", "UIRoot" })
            UnityEngine.Object.Destroy(GameObject.Find(name));
    }

    private static void StartServer()
    {
        if (server != null) return;
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs", "pet-assets"))) dir = Path.GetDirectoryName(dir);
        server = Process.Start(new ProcessStartInfo("python3", "-m http.server 8765 --bind 127.0.0.1 --directory " + Path.Combine(dir, "stubs", "pet-assets"))
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true
        });
        AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
        for (int i = 0; i < 100; i++)
        {
            try
            {
                using (new TcpClient("127.0.0.1", 8765)) return;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
    }

    public static GameObject Panel(string name) { return UIManager.instance.GetPanel(name); }

    public static Transform Node(string panel, string path) { return Panel(panel).transform.Find(path); }

    public static string Label(string panel, string path) { return Node(panel, path).GetComponent<UILabel>().text; }

    /// <summary>The slot that the pet panel's on-boat marker stands in.</summary>
    public static string MarkerSlot() { return Panel(PetUI.Name).GetComponent<PetUI>().isShowSprite.transform.parent.name; }

    public static void Send(string panel, string message) { Panel(panel).SendMessage(message); }

    public static void Run() { Application.RunFrames(1000, true); }

    public static int Count(int itemId) { return ItemManager.instance.GetItem(itemId).Count; }

    /// <summary>Clicks pet slot "Pet" + (petId + 1) on what stands in it, as its NGUI button does.</summary>
    public static void ClickSlot(int petId, string child)
    {
        Panel(PetUI.Name).SendMessage("ClickPet", Node(PetUI.Name, "pets/Pet" + (petId + 1) + "/" + child).gameObject);
        Run();
    }

    public static void Hatch(int petId) { ClickSlot(petId, "OpenEgg"); }

    /// <summary>Hatches the egg of pet 1 and opens its check panel by clicking its model.</summary>
    public static void CheckHatchedPet()
    {
        Start();
        Hatch(1);
        Send(GetPetTipUI.Name, "OnClose");
        ClickSlot(1, "Pet_UI_2(Clone)");
    }
}
