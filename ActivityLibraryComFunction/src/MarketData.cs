using System;

namespace CommonFunction
{
    /// <summary>
    /// K线图的一根K线(已换算成显示价格)
    /// </summary>
    public class MarketData
    {
        /// <summary>
        /// dateTime is text; prices are already scaled for display.
        /// </summary>
        public string dateTime;     //时间 yyyyMMdd HH:mm:ss
        public double openPrice;
        public double highPrice;
        public double lowPrice;
        public double closePrice;
        public double tradeVol;     //成交量
        public double holdVol;      //持仓量
    }
}
