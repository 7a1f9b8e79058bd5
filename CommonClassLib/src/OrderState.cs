using System;

namespace CommonClassLib
{
    /// <summary>
    /// 定单状态：OrderResponseInfo.orderState 的取值
    /// </summary>
    public class OrderState
    {
        /// <summary>
        /// 已请求，服务器还没有确认
        /// </summary>
        public const string OrderRequest = "1";
    }
}
