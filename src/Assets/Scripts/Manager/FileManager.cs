/*
 * Reads, writes and deletes whole text files by name in the app's persistent data folder;
 * TipManager stores its unlocked tip list this way.
 */
using System.IO;
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 本地文件读写 (Application.persistentDataPath)
    /// </summary>
    public static class FileManager
    {
        #region Public Methods
        public static void SaveFile(string name, string text)
        {
            // Creating the folder first lets the first save succeed on a fresh install; the call
            // does nothing if the folder already exists.
            Directory.CreateDirectory(Application.persistentDataPath);
            // The file is replaced whole, never appended.
            File.WriteAllText(GetPath(name), text);
        }

        /// <returns>文件内容, 文件不存在时为 null</returns>
        public static string ReadFile(string name)
        {
            string path = GetPath(name);
            // A missing file yields null rather than an exception, which callers treat as nothing
            // saved yet.
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public static void DeleteFile(string name)
        {
            string path = GetPath(name);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        #endregion

        #region Private Methods
        private static string GetPath(string name)
        {
            return Path.Combine(Application.persistentDataPath, name);
        }
        #endregion
    }
}
