using System.Collections.Generic;
using System.IO;

public class FileTool
{
    /// <summary>
    /// Reads "key=value" lines into dic (a repeated key keeps the last value); blank lines, lines
    /// without '=' and lines starting with '#' are skipped. Keys and values are trimmed.
    /// </summary>
    public static void ParseKeyValueText(string text, ref Dictionary<string, string> dic)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        StringReader r = new StringReader(text);
        string line;
        while ((line = r.ReadLine()) != null)
        {
            line = line.Trim();
            int index = line.IndexOf('=');
            if (index <= 0 || line.StartsWith("#"))
            {
                continue;
            }
            dic[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
        }
    }

    public static void CreateDirectory(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// Adds the full paths of the files in dir (and its sub folders when recursive); a missing
    /// folder adds nothing.
    /// </summary>
    public static void GetFiles(DirectoryInfo dir, ref List<string> files, bool recursive)
    {
        if (!dir.Exists)
        {
            return;
        }
        foreach (FileInfo file in dir.GetFiles())
        {
            files.Add(file.FullName);
        }
        if (recursive)
        {
            foreach (DirectoryInfo sub in dir.GetDirectories())
            {
                GetFiles(sub, ref files, true);
            }
        }
    }

    /// <summary>
    /// Copies a file, or a folder with everything in it (an asset bundle is a folder), over dest;
    /// a folder replaces the one at dest, as a file does.
    /// </summary>
    public static void Copy(string src, string dest)
    {
        if (File.Exists(src))
        {
            CreateDirectory(Path.GetDirectoryName(dest));
            File.Copy(src, dest, true);
            return;
        }
        if (Directory.Exists(dest))
        {
            Directory.Delete(dest, true);
        }
        CreateDirectory(dest);
        foreach (string entry in Directory.GetFileSystemEntries(src))
        {
            Copy(entry, Path.Combine(dest, Path.GetFileName(entry)));
        }
    }

    public static void WriteBytes(string path, byte[] bytes)
    {
        CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }
}
