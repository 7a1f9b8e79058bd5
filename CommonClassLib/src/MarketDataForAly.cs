using System;

namespace CommonClassLib
{
    /// <summary>
    /// 分析图用的一根分钟数据：时间、开高低收、成交量、持仓量。
    /// 补齐的空分钟 close 和 tradeVol 为 -1
    /// </summary>
    public class MarketDataForAly
    {
        public DateTime marketTime;
        public float open;
        public float high;
        public float low;
        public float close;
        public float tradeVol;
        public float holdVol;
    }
}
