using System;

namespace CommonClassLib
{
    /// <summary>
    /// 行情表格的一行：显示用的名称、昨结算、币种，backInfo 是这一行合约的基本信息
    /// </summary>
    public class MarketInfoDisplay
    {
        /// <summary>
        /// 合约名称
        /// </summary>
        public string name = "";
        /// <summary>
        /// 昨结算
        /// </summary>
        public string oldClose = "";
        /// <summary>
        /// 币种名称
        /// </summary>
        public string currencyName = "";
        /// <summary>
        /// 合约基本信息
        /// </summary>
        public BackInfo backInfo = new BackInfo();

        /// <summary>
        /// 合约基本信息：最小变动价位为 unit / 10^dotLength
        /// </summary>
        public class BackInfo
        {
            public string exchangeNo = "";
            public string code = "";
            //最小变动价位
            public string minPriceChange = "";
            //商品类型
            public string productType = "";
            //每手乘数
            public string productDot = "";
            public string currencyNo = "";
            //最小变动价位的单位数
            public int unit;
            //小数位数
            public int dotLength;
        }
    }
}
