using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads text files under Resources; paths are given without extension.
/// </summary>
public static class FileLoad
{
    public static bool CheckFileExist(string path)
    {
        return Resources.Load<TextAsset>(path) != null;
    }

    public static T LoadFile<T>(string path)
    {
        return JsonUtility.FromJson<T>(Resources.Load<TextAsset>(path).text);
    }

    /// <summary>
    /// One entry per non-empty line, with "\n" or "\r\n" line ends.
    /// </summary>
    public static List<string> LoadFile(string path)
    {
        string text = Resources.Load<TextAsset>(path).text;
        return new List<string>(text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
    }
}
