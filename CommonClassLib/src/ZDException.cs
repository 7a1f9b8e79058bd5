using System;

namespace CommonClassLib
{
    /// <summary>
    /// 系统异常：包装原来的异常，记下模块、类、方法和日志级别。
    /// 带日志参数的构造函数在构造时就把异常写进日志，所以调用处常常只 new 不抛。
    /// </summary>
    [Serializable]
    public class ZDException : Exception
    {
        /// <summary>
        /// 是否写日志：WRITELOG、LOCAL 写入传进来的日志，FALSE、ISNOTWriteLog 不写
        /// </summary>
        public enum ISWriteLog
        {
            WRITELOG,
            LOCAL,
            FALSE,
            ISNOTWriteLog
        }

        public string modalName = "";
        public string className = "";
        public string methodName = "";
        public int logLevel = LogLevel.SYSTEMERROR;

        public ZDException(Exception e)
            : base(e.Message, e)
        {
        }

        public ZDException(Exception e, string modalName, string className, string methodName, int logLevel)
            : base(e.Message, e)
        {
            this.modalName = modalName;
            this.className = className;
            this.methodName = methodName;
            this.logLevel = logLevel;
        }

        public ZDException(Exception e, string modalName, string className, string methodName, int logLevel, WriteLog exceptionMsgLog)
            : this(e, modalName, className, methodName, logLevel, exceptionMsgLog, ISWriteLog.WRITELOG)
        {
        }

        public ZDException(Exception e, string modalName, string className, string methodName, int logLevel, WriteLog exceptionMsgLog, ISWriteLog isWriteLog)
            : this(e, modalName, className, methodName, logLevel)
        {
            writeLog(exceptionMsgLog, isWriteLog);
        }

        /// <summary>
        /// 把已经捕获的系统异常写进日志
        /// </summary>
        public ZDException(ZDException e, WriteLog exceptionMsgLog)
            : this(e, exceptionMsgLog, ISWriteLog.WRITELOG)
        {
        }

        public ZDException(ZDException e, WriteLog exceptionMsgLog, ISWriteLog isWriteLog)
            : this(e.InnerException ?? e, e.modalName, e.className, e.methodName, e.logLevel)
        {
            writeLog(exceptionMsgLog, isWriteLog);
        }

        /// <summary>
        /// 日志内容：模块|类|方法|原异常
        /// </summary>
        private void writeLog(WriteLog exceptionMsgLog, ISWriteLog isWriteLog)
        {
            if (exceptionMsgLog == null || isWriteLog == ISWriteLog.FALSE || isWriteLog == ISWriteLog.ISNOTWriteLog)
            {
                return;
            }
            exceptionMsgLog.log(logLevel, modalName + "|" + className + "|" + methodName + "|" + InnerException);
        }
    }
}
