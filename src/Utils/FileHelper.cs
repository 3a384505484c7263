/*
 * Thin wrappers over File: an existence check, and a text write that first creates any missing
 * folders.
 */
using System.IO;
using System.Text;

namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// 文件读写
    /// </summary>
    public static class FileHelper
    {
        public static bool IsExistFile(string path)
        {
            return File.Exists(path);
        }

        public static void WriteText(string path, string text, Encoding encoding)
        {
            // WriteAllText throws for a missing folder; an existing file is overwritten.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, text, encoding);
        }
    }
}
