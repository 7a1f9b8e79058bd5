using System;

namespace ActivityLibraryComFunction
{
    /// <summary>
    /// 图形窗口显示的合约和K线类型
    /// </summary>
    public class KLineInfo
    {
        public string exChangeNo;   //交易所
        public string commodityNo;  //商品
        public string contactNo;    //合约
        /// <summary>
        /// Values are MarketConst K-line type constants.
        /// </summary>
        public string klineType;    //K线类型(MarketConst)
    }
}
