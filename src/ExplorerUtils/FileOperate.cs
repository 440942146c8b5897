/*
 * Thin helpers over System.IO that read, overwrite and append text files, create directories and
 * delete files. They differ in how failure shows. ReadFile returns "" for a missing file, and
 * FileDel does nothing when the file is absent. FolderCreate, WriteFileOneLineWithRet and FileAdd
 * turn the listed exception types into false, and other exceptions still reach the caller.
 */
using System;
using System.IO;

namespace pledit.ExplorerUtils
{
    /// <summary>
    /// 通用文件读写
    /// </summary>
    public static class FileOperate
    {
        /// <summary>
        /// 读出整个文本文件；文件不存在时返回 ""。
        /// </summary>
        public static string ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            // Only a missing file gives ""; a file that exists but cannot be read still throws
            // from ReadAllText.
            return File.ReadAllText(path);
        }

        /// <summary>
        /// 建立目录（含各级上级目录）；已存在时什么也不做。建立失败（如无写权限）返回 false。
        /// </summary>
        public static bool FolderCreate(string path)
        {
            try
            {
                // CreateDirectory succeeds when the directory already exists, so repeated calls
                // return true.
                Directory.CreateDirectory(path);
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 删除文件；文件不存在时什么也不做。
        /// </summary>
        public static void FileDel(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// 以 sLine 覆盖写入文件（新建或清空原内容）。写不成（如目录不存在）时返回 false，不抛异常。
        /// </summary>
        public static bool WriteFileOneLineWithRet(string path, string sLine)
        {
            try
            {
                // sLine is written exactly as given; no line ending is added.
                File.WriteAllText(path, sLine);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException
                                       || ex is ArgumentException || ex is NotSupportedException)
            {
                // The filter catches only these four exception types, so any other exception
                // propagates.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 在文件末尾追加文本（文件不存在时新建）。写不成时返回 false，不抛异常。
        /// </summary>
        public static bool FileAdd(string path, string sText)
        {
            try
            {
                // AppendAllText creates a missing file but not a missing directory; that case
                // raises DirectoryNotFoundException, an IOException, and gives false.
                File.AppendAllText(path, sText);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException
                                       || ex is ArgumentException || ex is NotSupportedException)
            {
                return false;
            }
            return true;
        }
    }
}
