/*
 * Exposes the base class's log method as LogError, passing the level and the text through
 * unchanged.
 */
using CommonClassLib;

namespace ExcelLib
{
    /// <summary>
    /// ExcelLib的日志，写入方式同WriteLog：级别小于configLogLevel的才写
    /// </summary>
    public class ExcelLog : WriteLog
    {
        public ExcelLog(string logFile, int configLevel)
            : base(logFile, configLevel)
        {
        }

        public void LogError(int logLevel, string logContent)
        {
            log(logLevel, logContent);
        }
    }
}
