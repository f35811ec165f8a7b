// Stand-in for Easy Save 2 (ES2): values kept in files under Application.persistentDataPath, one
// "tag=value" line per tag; an id is a file name, optionally with "?tag=name".
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    static string FileOf(string id, out string tag)
    {
        int at = id.IndexOf("?tag=");
        tag = at < 0 ? "" : id.Substring(at + 5);
        return Path.Combine(Application.persistentDataPath, at < 0 ? id : id.Substring(0, at));
    }

    static Dictionary<string, string> Read(string file) => File.Exists(file)
        ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
        : new Dictionary<string, string>();

    static void Write(string file, Dictionary<string, string> tags)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllLines(file, tags.Select(p => p.Key + "=" + p.Value));
    }

    public static void Save<T>(T value, string id)
    {
        string file = FileOf(id, out string tag);
        var tags = Read(file);
        tags[tag] = System.Convert.ToString(value, CultureInfo.InvariantCulture);
        Write(file, tags);
    }

    public static T Load<T>(string id)
    {
        string file = FileOf(id, out string tag);
        return (T)System.Convert.ChangeType(Read(file)[tag], typeof(T), CultureInfo.InvariantCulture);
    }

    /// <summary>Without a tag: true while the file holds anything.</summary>
    public static bool Exists(string id)
    {
        var tags = Read(FileOf(id, out string tag));
        return tag == "" ? tags.Count > 0 : tags.ContainsKey(tag);
    }

    /// <summary>Without a tag the whole file goes, with all its tags.</summary>
    public static void Delete(string id)
    {
        string file = FileOf(id, out string tag);
        var tags = Read(file);
        if (tag == "" || !tags.Remove(tag)) File.Delete(file);
        else Write(file, tags);
    }
}
