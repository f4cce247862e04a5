using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the saved values by key. SaveToDisk writes them all to one text file in the persistent data folder, one
/// "key=value" a line, and the first use reads that file back, so a later start restores what an earlier one saved.
/// </summary>
public static class SaveSystem
{
    private static Dictionary<string, string> values;

    private static string FilePath => Path.Combine(Application.persistentDataPath, "save.txt");

    private static Dictionary<string, string> Values
    {
        get
        {
            if (values == null)
            {
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int split = line.IndexOf('=');
                        values[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
            return values;
        }
    }

    public static bool HasKey(string key) => Values.ContainsKey(key);

    public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

    public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

    public static void SetBool(string key, bool value) => Values[key] = value.ToString();

    public static float GetFloat(string key) => HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : 0;

    public static int GetInt(string key) => HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : 0;

    public static bool GetBool(string key) => HasKey(key) && bool.Parse(Values[key]);

    public static void SaveToDisk()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "=" + pair.Value));
    }
}
