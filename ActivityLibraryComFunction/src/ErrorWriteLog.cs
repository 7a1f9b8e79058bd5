using CommonClassLib;

namespace ActivityLibraryComFunction
{
    /// <summary>
    /// 异常日志（GlobalValue.exceptionLog）：由 WriteLog 写文件，级别由 SetSelfLeve 设置
    /// </summary>
    public class ErrorWriteLog : WriteLog, InLogger
    {
        public ErrorWriteLog(string logFile)
            : base(logFile)
        {
        }

        /// <summary>
        /// 设置日志级别：只写级别小于它的日志
        /// </summary>
        public void SetSelfLeve(int leve)
        {
            this.configLogLevel = leve;
        }
    }
}
