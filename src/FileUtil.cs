using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Configs are the XML form of their classes, kept in Resources/data/.
/// </summary>
public static class FileUtil
{
    /// <summary>
    /// Leaves value as it is when there is no such file.
    /// </summary>
    public static void loadConfig<T>(string name, ref T value)
    {
        TextAsset txa = Resources.Load("data/" + name, typeof(TextAsset)) as TextAsset;
        if (txa == null)
        {
            Debug.LogWarning("[FileUtil.loadConfig]: no config data/" + name);
            return;
        }
        value = (T)new XmlSerializer(typeof(T)).Deserialize(new MemoryStream(txa.bytes));
    }

    public static void writeConfigToFile<T>(string name, T value)
    {
        string dir = Application.dataPath + "/Resources/data/";
        Directory.CreateDirectory(dir);
        using (TextWriter writer = new StreamWriter(dir + name + ".xml"))
        {
            new XmlSerializer(typeof(T)).Serialize(writer, value);
        }
    }
}
