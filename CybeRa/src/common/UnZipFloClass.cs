/*
 * Extracts every entry of a zip archive into a target directory. It streams the entries in order
 * through SharpZipLib's ZipInputStream, creates folders as needed and overwrites existing files
 * with the same names.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace CybeRa.common
{
    /// <summary>
    /// 解压zip文件到指定目录(导入自定义策略、个性化设置，升级包)，已有的同名文件被覆盖
    /// </summary>
    public class UnZipFloClass
    {
        /// <summary>
        /// 解压
        /// </summary>
        /// <param name="TargetFile">zip文件</param>
        /// <param name="fileDir">解压到的目录</param>
        public void unZipFile(string TargetFile, string fileDir)
        {
            // The target directory is created first; a missing archive still makes File.OpenRead
            // throw, and nothing here catches that.
            if (!Directory.Exists(fileDir))
            {
                Directory.CreateDirectory(fileDir);
            }
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(TargetFile)))
            {
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // Zip entry names use '/', which is converted to the local separator so
                    // Path.Combine builds a nested path.
                    string entryName = theEntry.Name.Replace('/', Path.DirectorySeparatorChar);
                    string fullName = Path.Combine(fileDir, entryName);
                    if (theEntry.IsDirectory)
                    {
                        Directory.CreateDirectory(fullName);
                        continue;
                    }
                    // Archives need not contain directory entries, so each file's parent folder is
                    // created on demand.
                    string dir = Path.GetDirectoryName(fullName);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    using (FileStream streamWriter = File.Create(fullName))
                    {
                        byte[] data = new byte[4096];
                        int size;
                        // Read on ZipInputStream returns the current entry's decompressed bytes
                        // and returns 0 at the entry's end.
                        while ((size = s.Read(data, 0, data.Length)) > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                    }
                }
            }
        }
    }
}
