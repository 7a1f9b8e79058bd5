using System;
using System.Text;
using CommonClassLib;

namespace AuthCommon
{
    /// <summary>
    /// 日志工厂
    /// </summary>
    public class ZDLoggerFactory
    {
        /// <summary>
        /// 取得同步写文件的日志：文件在程序目录下的 dirName 目录里，
        /// WriteLog 再按天分子目录，例如 data\20240105\gatewayLog.txt。
        /// </summary>
        /// <param name="dirName">目录名，如 "data"</param>
        /// <param name="fileName">文件名</param>
        public static ZDLogger getSynWriteLogger(string dirName, string fileName)
        {
            string logFile = CommonFunction.getCurrentDir() + "\\" + dirName + "\\" + fileName;
            return new ZDLogger(new WriteLog(logFile, 0, new UTF8Encoding(false)));
        }
    }
}
