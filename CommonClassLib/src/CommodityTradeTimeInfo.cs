using System;

namespace CommonClassLib
{
    /// <summary>
    /// 品种的一段交易时间：open、close 为 HHmm，summerType 区分夏令时和冬令时的时间表
    /// </summary>
    public class CommodityTradeTimeInfo
    {
        /// <summary>
        /// 商品代码
        /// </summary>
        public string commodityNo = "";
        /// <summary>
        /// 开始时间 HHmm
        /// </summary>
        public string open = "";
        /// <summary>
        /// 结束时间 HHmm
        /// </summary>
        public string close = "";
        /// <summary>
        /// 夏令时/冬令时
        /// </summary>
        public int summerType;
    }
}
