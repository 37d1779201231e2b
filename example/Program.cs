// The host's part: does what the Unity player does for the pet module. It starts PetMain, runs
// frames, and turns each input line "<object path> <message> [argument]" into the SendMessage that
// an NGUI button would make, then prints the labels of the active panels: right after the click,
// and again once every coroutine has ended if the screen has changed by then.
using System;
using System.Text;
using UnityEngine;

new GameObject("Main").AddComponent<PetMain>();
Application.RunFrames(1);
Console.Write(Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    GameObject target = parts.Length < 2 ? null : GameObject.Find(parts[0]);
    if (target == null)
    {
        Console.WriteLine("> no object: " + line);
        continue;
    }
    Console.WriteLine("> " + line);
    try
    {
        if (parts.Length == 2) target.SendMessage(parts[1]);
        else target.SendMessage(parts[1], Argument(parts[2]));
    }
    catch (Exception e)
    {
        Debug.LogError(e);
    }
    string shown = Screen();
    Console.Write(shown);
    Application.RunFrames(1000, true);
    string after = Screen();
    if (after != shown) Console.Write(after);
}
Application.Quit();

static object Argument(string text)
{
    GameObject go = GameObject.Find(text);
    int number;
    if (go != null) return go;
    if (int.TryParse(text, out number)) return number;
    return text;
}

static string Screen()
{
    var screen = new StringBuilder();
    Transform root = UIManager.instance.transform;
    for (int i = 0; i < root.childCount; i++)
        if (root.GetChild(i).gameObject.activeInHierarchy) AddLabels(screen, root.GetChild(i), root.GetChild(i).name);
    return screen.ToString();
}

static void AddLabels(StringBuilder screen, Transform t, string path)
{
    UILabel label = t.GetComponent<UILabel>();
    if (label != null) screen.AppendLine("  " + path + ": " + label.text.Replace("\n", " | "));
    for (int i = 0; i < t.childCount; i++)
        if (t.GetChild(i).gameObject.activeInHierarchy) AddLabels(screen, t.GetChild(i), path + "/" + t.GetChild(i).name);
}
