using System;

namespace CommonClassLib
{
    /// <summary>
    /// 行情类型：MarketInfo.type 的取值
    /// </summary>
    public class MarketTypeConst
    {
        /// <summary>
        /// 成交行情：只更新成交价、成交量（StockInfo 收到类型 "2" 时只更新成交字段）
        /// </summary>
        public const string TRADE = "2";
    }
}
