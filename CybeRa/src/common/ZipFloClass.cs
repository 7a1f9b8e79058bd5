/*
 * Writes a file or a directory tree into a new zip archive with SharpZipLib. ZipFile opens the
 * output stream and picks the path: a directory is walked recursively by zip, a single file goes
 * straight to addFile, and both paths end in addFile copying the bytes into one entry.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace CybeRa.common
{
    /// <summary>
    /// 压缩文件或文件夹为zip文件(导出自定义策略、个性化设置)
    /// </summary>
    public class ZipFloClass
    {
        /// <summary>
        /// 压缩
        /// </summary>
        /// <param name="strFile">要压缩的文件或文件夹；文件放在压缩包根目录，文件夹压缩其下全部内容</param>
        /// <param name="strZip">生成的zip文件</param>
        public void ZipFile(string strFile, string strZip)
        {
            // File.Create replaces any existing archive at strZip.
            using (ZipOutputStream s = new ZipOutputStream(File.Create(strZip)))
            {
                s.SetLevel(6);
                if (Directory.Exists(strFile))
                {
                    // Trimming trailing separators keeps rootLength right: for "C:\a\" the root
                    // "C:\a" gives 5, so "C:\a\b\c.txt" becomes the entry "b/c.txt".
                    string folder = strFile.TrimEnd('\\', '/');
                    zip(folder, s, folder.Length + 1);
                }
                else
                {
                    addFile(strFile, Path.GetFileName(strFile), s);
                }
                // Finish writes the archive's central directory before the stream closes.
                s.Finish();
            }
        }

        private void zip(string strFile, ZipOutputStream s, int rootLength)
        {
            // Only files become entries, so empty subfolders are not stored.
            foreach (string file in Directory.GetFileSystemEntries(strFile))
            {
                if (Directory.Exists(file))
                {
                    zip(file, s, rootLength);
                }
                else
                {
                    addFile(file, file.Substring(rootLength).Replace('\\', '/'), s);
                }
            }
        }

        private void addFile(string file, string entryName, ZipOutputStream s)
        {
            ZipEntry entry = new ZipEntry(entryName);
            entry.DateTime = File.GetLastWriteTime(file);
            s.PutNextEntry(entry);
            using (FileStream fs = File.OpenRead(file))
            {
                byte[] buffer = new byte[4096];
                int sourceBytes;
                while ((sourceBytes = fs.Read(buffer, 0, buffer.Length)) > 0)
                {
                    s.Write(buffer, 0, sourceBytes);
                }
            }
            s.CloseEntry();
        }
    }
}
