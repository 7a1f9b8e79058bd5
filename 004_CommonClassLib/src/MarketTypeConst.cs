using System;

namespace CommonClassLib
{
    /// <summary>
    /// 行情类型：MarketInfo.type 的取值
    /// </summary>
    public class MarketTypeConst
    {
        /// <summary>
        /// 成交行情
        /// </summary>
        public const string TRADE = "T";
    }
}
