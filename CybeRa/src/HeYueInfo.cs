/*
 * Holds the descriptive and trading settings of one contract, including option-specific values, as
 * a plain object with no logic of its own. Every member can be read and written freely. String
 * members start as null, except the option fields declared as fields at the end, which start as
 * empty strings. Numeric members start at zero.
 */
using System.Windows;
using System.Windows.Controls;

namespace CybeRa
{
    public class HeYueInfo
    {
        public HeYueInfo()
        { }
        public int TabIndex { set; get; }
        public string jiaoyisuo_code { set; get; }
        public string jiaoyisuo_code2 { set; get; }
        public string jiaoyisuo_name { set; get; }
        public string name { set; get; }
        public string code { set; get; }
        public string productCode { set; get; }
        public string minPriceChange { set; get; }
        public string productType { set; get; }
        public string productDot { set; get; }
        public string oldClose { set; get; }
        public string currencyNo { set; get; }
        public string currencyName { set; get; }

        //交割月
        public string FTradeMonth { set; get; }

        public int dotLength { set; get; }
        public int dotLength_Carry { set; get; }
        public int unit { set; get; }  //交易类型：0批量交易,1整手交易
        public string FExpireDay { set; get; }
        public string FFirstNoticeDay { set; get; }
        /// <summary>
        /// The order limit, margin and fee values are stored as text, like the price step above, so
        /// callers must parse them before doing arithmetic.
        /// </summary>
        public string maxOrderNumber { set; get; }
        public string freezenPercent { set; get; }
        public string freezenMoney { set; get; }
        public string feeMoney { set; get; }
        public string feePercent { set; get; }

        /// <summary>
        /// Strike, multiplier and tick are decimals, unlike the string values above, so they can be
        /// used in calculations directly; they read 0 until assigned.
        /// </summary>
        public decimal FPriceStrike { set; get; }//行权价
        public decimal FProductDotStrike { set; get; }//合约乘数
        public decimal FUpperTickStrike { set; get; }//最小波动
        public string FLastTradeDay { set; get; }//最后交易日
        public string FLastUpdateDay { set; get; }//最后修改日

        //权利类型:'C' call,'P' put.
        public string FOptionType = "";
        //期权有效止日:'A', American,'E', Europen
        public string FOptionStyle { set; get; }

        //最接近平值或至值的执行价格
        public decimal FCriticalPrice { set; get; }
        //相关合约报价价格小波价格相同的向前推50个交易日平均价．乘以３为，标准比较价格
        public decimal FCriticalMinChangedPrice { set; get; }


        //期权年月:交割月从近月至远月排序，期权列表按月份分组显示标题
        public string FOptionMonth = "";
        //期权执行价:相关合约报价数值，执行价格在列表显示
        public string FOptionStrikePrice = "";
        //期权合约:６为品种代码加上到期月等分币种，价格显示数据，委托下单数据
        public string FOptionContractNo = "";
        //品种代码
        public string FOptionCommodityNo = "";
    }
}
