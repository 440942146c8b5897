/*
 * Creates, renames and deletes single files for the solution explorer, and gives callers an
 * integer code from UtilsConstants instead of an exception. Each method checks existence first and
 * then catches the common I/O exceptions. CreateFile reports a bad path as PARAMERROR and other
 * failures as ERROR, while RenameFile and DeleteFile return only SUCC or ERROR.
 */
using System;
using System.IO;

namespace pledit.ExplorerUtils
{
    /// <summary>
    /// 解决方案浏览器的文件操作，结果以 UtilsConstants 返回码表示
    /// </summary>
    public static class CEFile
    {
        /// <summary>
        /// 新建空文件。文件已存在时不动它，返回 FILEEXIST。
        /// </summary>
        public static int CreateFile(string path)
        {
            // The existence check comes first because File.Create would otherwise truncate an
            // existing file to zero length.
            if (File.Exists(path))
            {
                return UtilsConstants.FILEEXIST;
            }
            try
            {
                // Closing the stream that File.Create returns releases the handle, so the new file
                // is not left open and locked.
                File.Create(path).Close();
            }
            catch (ArgumentException)
            {
                return UtilsConstants.PARAMERROR;
            }
            catch (NotSupportedException)
            {
                return UtilsConstants.PARAMERROR;
            }
            catch (IOException)
            {
                // A missing parent directory arrives here as DirectoryNotFoundException, which
                // derives from IOException.
                return UtilsConstants.ERROR;
            }
            catch (UnauthorizedAccessException)
            {
                return UtilsConstants.ERROR;
            }
            return UtilsConstants.SUCC;
        }

        /// <summary>
        /// 改名（移动）文件。源文件不存在或目标已存在时返回 ERROR，不抛异常。
        /// </summary>
        public static int RenameFile(string src, string dest)
        {
            // The target must not exist because File.Move does not overwrite, and a missing source
            // would make it throw.
            if (File.Exists(src) && !File.Exists(dest))
            {
                try
                {
                    File.Move(src, dest);
                }
                catch (IOException)
                {
                    return UtilsConstants.ERROR;
                }
                catch (UnauthorizedAccessException)
                {
                    return UtilsConstants.ERROR;
                }
                return UtilsConstants.SUCC;
            }
            return UtilsConstants.ERROR;
        }

        /// <summary>
        /// 删除文件。文件不存在或删不掉时返回 ERROR，不抛异常。
        /// </summary>
        public static int DeleteFile(string path)
        {
            if (!File.Exists(path))
            {
                return UtilsConstants.ERROR;
            }
            try
            {
                File.Delete(path);
            }
            catch (IOException)
            {
                return UtilsConstants.ERROR;
            }
            catch (UnauthorizedAccessException)
            {
                return UtilsConstants.ERROR;
            }
            return UtilsConstants.SUCC;
        }
    }
}
