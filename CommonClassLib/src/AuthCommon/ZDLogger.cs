using System;
using CommonClassLib;

namespace AuthCommon
{
    /// <summary>
    /// 日志：按级别把内容写入一个日志文件，写文件交给 WriteLog。
    /// 新建的日志级别为 0，什么都不写，要先 setLogLevel。
    /// </summary>
    public class ZDLogger
    {
        private WriteLog writeLog;

        public ZDLogger(WriteLog writeLog)
        {
            this.writeLog = writeLog;
        }

        /// <summary>
        /// 设置日志级别：只写级别小于它的内容，-1 或 0 表示不写
        /// </summary>
        public void setLogLevel(int logLevel)
        {
            writeLog.configLogLevel = logLevel;
        }

        /// <summary>
        /// 写日志，写失败不抛出
        /// </summary>
        public void log(int logLevel, string logContent)
        {
            writeLog.log(logLevel, logContent);
        }
    }
}
