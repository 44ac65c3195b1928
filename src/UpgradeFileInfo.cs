/*
 * Describes one manifest entry: its name, its type folder without a trailing slash and its source
 * URL, plus an optional size and version that default to 0 and "-1".
 */
using System;
using UnityEngine;

public class UpgradeFileInfo
{
    public string FileName;

    public string TypeFolder;

    public int FileSize;

    public string URL;

    public string Version;

    public UpgradeFileInfo()
    {
    }

    public UpgradeFileInfo(string fileName, string url, string typeFolder, int fileSize = 0, string version = "-1")
    {
        FileName = fileName;
        TypeFolder = typeFolder;
        FileSize = fileSize;
        URL = url;
        Version = version;
    }
}
