/*
 * Static helpers that rename, recursively delete and create directories, with rename and create
 * reporting their outcome as UtilsConstants status codes.
 */
using System.IO;

namespace pledit.ExplorerUtils
{
    public static class CEDirectory
    {
        public static int RenameDirectory(string src, string dest)
        {
            // Returns ERROR without moving anything when src is missing or a directory already
            // exists at dest.
            if(Directory.Exists(src) && !Directory.Exists(dest))
            {
                Directory.Move(src, dest);
                return UtilsConstants.SUCC;
            }
            return UtilsConstants.ERROR;
        }

        public static void RecursionDeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                // Subdirectories are emptied by recursion before this level's Directory.Delete,
                // which fails on a non-empty directory.
                string[] fileSystemEntries = Directory.GetFileSystemEntries(path);
                FileAttributes fileAttribute;
                foreach (string filepath in fileSystemEntries)
                {
                    fileAttribute = File.GetAttributes(filepath);
                    if ((fileAttribute & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        RecursionDeleteDirectory(filepath);
                    }
                    else
                    {
                        File.Delete(filepath);
                    }
                }
                Directory.Delete(path);
            }
        }

        public static int CreateDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                // Checked first because Directory.CreateDirectory otherwise succeeds silently on
                // an existing directory.
                return UtilsConstants.DIRECTORYEXIST;
            }
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (System.ArgumentNullException)
            {
                return UtilsConstants.PARAMERROR;
            }
            catch (System.NotSupportedException)
            {
                return UtilsConstants.PARAMERROR;
            }
            catch (System.IO.PathTooLongException)
            {
                return UtilsConstants.PARAMERROR;
            }
            catch (System.IO.IOException)
            {
                // PathTooLongException derives from IOException and is caught above, so this
                // covers other IO failures, such as a file already named path.
                return UtilsConstants.ERROR;
            }
            return UtilsConstants.SUCC;
        }
    }
}
