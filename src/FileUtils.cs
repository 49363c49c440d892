/*
 * These are thin wrappers over File and Directory. DeleteFile and ensureFolder check for existence
 * first, so a missing file or an existing folder is left alone.
 */
using System.IO;

/// <summary>
/// 文件读写工具.
/// </summary>
public static class FileUtils
{
    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    public static void DeleteFile(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// 确保文件所在的文件夹存在.
    /// </summary>
    public static void ensureFolder(string filePath)
    {
        // "a/b.txt" gives "a". A bare "b.txt" gives an empty folder name, and nothing is created.
        string folder = Path.GetDirectoryName(filePath);
        if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }
    }

    public static string LoadStringFile(string path)
    {
        return File.ReadAllText(path);
    }

    public static void SaveStringFile(string path, string text)
    {
        File.WriteAllText(path, text);
    }
}
