// The host's part: does what the Unity player does for the pet module. It starts PetMain, runs
// frames, and turns each input line "<object path> <message> [argument]" into the SendMessage that
// an NGUI button would make, then prints the labels of the active panels.
using System;
using UnityEngine;

new GameObject("Main").AddComponent<PetMain>();
Application.RunFrames(1);
PrintScreen();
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
    Application.RunFrames(1000, true);
    PrintScreen();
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

static void PrintScreen()
{
    Transform root = UIManager.instance.transform;
    for (int i = 0; i < root.childCount; i++)
        if (root.GetChild(i).gameObject.activeInHierarchy) PrintLabels(root.GetChild(i), root.GetChild(i).name);
}

static void PrintLabels(Transform t, string path)
{
    UILabel label = t.GetComponent<UILabel>();
    if (label != null) Console.WriteLine("  " + path + ": " + label.text.Replace("\n", " | "));
    for (int i = 0; i < t.childCount; i++)
        if (t.GetChild(i).gameObject.activeInHierarchy) PrintLabels(t.GetChild(i), path + "/" + t.GetChild(i).name);
}
