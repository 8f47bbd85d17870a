using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace GALMEZA.Common.FileHelp
{
    /// <summary>
    /// 本地文本文件读写
    /// </summary>
    public static class TxtFileHelp
    {
        /// <summary>
        /// 读取文件内容，文件不存在时返回null
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="directory">所在目录</param>
        public static string GetFile(string fileName, string directory)
        {
            string path = Path.Combine(directory, fileName);
            if (!File.Exists(path))
            {
                return null;
            }
            // ReadAllText drops a UTF-8 byte order mark if the file has one.
            return File.ReadAllText(path, Encoding.UTF8);
        }

        /// <summary>
        /// 以JSON保存对象，目录不存在时创建；枚举保存为数字
        /// </summary>
        /// <param name="value">要保存的对象</param>
        /// <param name="fileName">文件名</param>
        /// <param name="directory">所在目录</param>
        public static void SaveFile<T>(T value, string fileName, string directory)
        {
            // CreateDirectory does nothing when the directory already exists.
            Directory.CreateDirectory(directory);
            // Overwrites any existing file. Encoding.UTF8 writes a byte order mark first.
            File.WriteAllText(Path.Combine(directory, fileName), JsonConvert.SerializeObject(value), Encoding.UTF8);
        }
    }
}
