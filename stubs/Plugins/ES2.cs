// Stand-in for Easy Save 2 (ES2): "file?tag=name" paths; each file holds tag=value lines (URI-escaped).
// A save appends one line and the last line of a tag wins; files are cached while their size and time match.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public static class ES2
{
    class Store { public long length; public DateTime time; public Dictionary<string, string> tags = new Dictionary<string, string>(); }
    static readonly Dictionary<string, Store> files = new Dictionary<string, Store>();

    public static void Save<T>(T value, string path)
    {
        Split(path, out string file, out string tag);
        Store s = Read(file);
        string text = Convert.ToString(value, CultureInfo.InvariantCulture);
        s.tags[tag] = text;
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // Each save appends a text line and leaves older lines for the tag until Read compacts the
        // file. Easy Save 2 itself writes its own binary format.
        File.AppendAllText(file, Uri.EscapeDataString(tag) + "=" + Uri.EscapeDataString(text) + "\n");
        Stamp(file, s);
    }

    public static T Load<T>(string path)
    {
        Split(path, out string file, out string tag);
        if (!File.Exists(file))
            throw new FileNotFoundException("ES2: no file " + file, file);
        if (!Read(file).tags.TryGetValue(tag, out string text))
            throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + file);
        return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }

    static void Split(string path, out string file, out string tag)
    {
        int i = path.IndexOf("?tag=", StringComparison.Ordinal);
        file = path.Substring(0, i);
        tag = path.Substring(i + 5);
    }

    static Store Read(string file)
    {
        FileInfo fi = new FileInfo(file);
        if (files.TryGetValue(file, out Store s) && fi.Exists && s.length == fi.Length && s.time == fi.LastWriteTimeUtc)
            return s;
        files[file] = s = new Store();
        if (!fi.Exists)
            return s;
        string[] lines = File.ReadAllLines(file);
        foreach (string line in lines)
        {
            int i = line.IndexOf('=');
            if (i >= 0) s.tags[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
        }
        if (lines.Length > s.tags.Count)
            File.WriteAllLines(file, s.tags.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        Stamp(file, s);
        return s;
    }

    static void Stamp(string file, Store s)
    {
        FileInfo fi = new FileInfo(file);
        s.length = fi.Length;
        s.time = fi.LastWriteTimeUtc;
    }
}
