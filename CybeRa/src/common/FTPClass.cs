using System;
using System.IO;
using System.Net;

namespace CybeRa.common
{
    /// <summary>
    /// FTP下载：从服务器ftpServerIP下载文件到本地目录(升级包、图形说明文件等)
    /// </summary>
    public class FTPClass
    {
        private string ftpServerIP;
        private string ftpUserID;
        private string ftpPassword;

        public FTPClass(string ftpServerIP, string ftpUserID, string ftpPassword)
        {
            this.ftpServerIP = ftpServerIP;
            this.ftpUserID = ftpUserID;
            this.ftpPassword = ftpPassword;
        }

        /// <summary>
        /// 下载文件，保存为filePath目录下同名文件
        /// </summary>
        /// <param name="filePath">本地目录</param>
        /// <param name="fileName">服务器上的文件(相对路径)</param>
        /// <param name="errorinfo">成功为空串，失败为错误信息</param>
        public bool Download(string filePath, string fileName, out string errorinfo)
        {
            errorinfo = "";
            // Only the last segment of the remote path is kept, so "pkg/update.zip" is saved as
            // update.zip under filePath, and same-named files from different remote folders land
            // on the same local file.
            string localFile = Path.Combine(filePath, Path.GetFileName(fileName));
            // Becomes true only once the local FileStream is open, so a failure while connecting
            // or logging in leaves any existing local file of that name untouched.
            bool fileCreated = false;
            try
            {
                FtpWebRequest reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + ftpServerIP + "/" + fileName));
                reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;
                // Binary transfer keeps archives and other non-text files byte for byte.
                reqFTP.UseBinary = true;
                reqFTP.Credentials = new NetworkCredential(ftpUserID, ftpPassword);
                using (FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse())
                using (Stream ftpStream = response.GetResponseStream())
                using (FileStream outputStream = new FileStream(localFile, FileMode.Create))
                {
                    fileCreated = true;
                    byte[] buffer = new byte[2048];
                    // Copies in 2048-byte chunks until Read returns 0, which marks the end of the
                    // FTP stream.
                    int readCount = ftpStream.Read(buffer, 0, buffer.Length);
                    while (readCount > 0)
                    {
                        outputStream.Write(buffer, 0, readCount);
                        readCount = ftpStream.Read(buffer, 0, buffer.Length);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Every exception lands here, from building the URI to writing the disk, and its
                // message is wrapped into errorinfo.
                errorinfo = string.Format("因{0},无法下载", ex.Message);
                //下载失败时不留下不完整的文件
                try
                {
                    // Errors during cleanup are swallowed so the method still returns false with
                    // the download's own message.
                    if (fileCreated && File.Exists(localFile))
                    {
                        File.Delete(localFile);
                    }
                }
                catch (Exception)
                {
                }
                return false;
            }
        }
    }
}
