/*
 * Event arguments holding one string code that describes how a connection attempt turned out.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 连接状态事件参数：EventCode 为 Connection.SUCCESS_CONNECT 表示连接成功，其他表示连接出错
    /// </summary>
    public class ExceptionEventHandler : EventArgs
    {
        public string EventCode
        {
            get;
            set;
        }

        public ExceptionEventHandler(string eventCode)
        {
            EventCode = eventCode;
        }
    }
}
