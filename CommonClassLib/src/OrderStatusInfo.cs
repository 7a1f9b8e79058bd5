/*
 * Carries one pushed order-and-position status as nineteen '@'-separated fields that mix text with
 * int and decimal values. MyToString turns the numbers into text by plain concatenation.
 * MyReadString splits the line and converts the numeric positions back through the CommonFunction
 * helpers, and MyPropToString lists the names in the same order. Any field added must go at the
 * same position in all three.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 下单后推送的定单状态和持仓状态；字段顺序与 AccountInfo 后面的定单、持仓字段相同
    /// </summary>
    [Serializable]
    public class OrderStatusInfo : NetParent
    {
        /// <summary>
        /// 资金账号
        /// </summary>
        public string accountNo { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string exchangeNo { get; set; }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string contractNo { get; set; }
        /// <summary>
        /// 定单号
        /// </summary>
        public string orderNo { get; set; }
        /// <summary>
        /// 委托数量
        /// </summary>
        public int orderNumber { get; set; }
        /// <summary>
        /// 成交数量
        /// </summary>
        public int filledNumber { get; set; }
        /// <summary>
        /// 成交均价
        /// </summary>
        public decimal filledAdvPrice { get; set; }
        /// <summary>
        /// 买持仓
        /// </summary>
        public int buyHoldNumber { get; set; }
        /// <summary>
        /// 买开仓均价
        /// </summary>
        public decimal buyHoldOpenPrice { get; set; }
        /// <summary>
        /// 买持仓均价
        /// </summary>
        public decimal buyHoldPrice { get; set; }
        /// <summary>
        /// 卖持仓
        /// </summary>
        public int saleHoldNumber { get; set; }
        /// <summary>
        /// 卖开仓均价
        /// </summary>
        public decimal saleHoldOpenPrice { get; set; }
        /// <summary>
        /// 卖持仓均价
        /// </summary>
        public decimal saleHoldPrice { get; set; }
        /// <summary>
        /// 是否已撤单 1:是
        /// </summary>
        public string isCanceled { get; set; }
        /// <summary>
        /// 成交手续费
        /// </summary>
        public decimal filledTotalFee { get; set; }
        /// <summary>
        /// 持仓类型
        /// </summary>
        public string holdType { get; set; }
        /// <summary>
        /// 买持仓保证金
        /// </summary>
        public decimal holdMarginBuy { get; set; }
        /// <summary>
        /// 卖持仓保证金
        /// </summary>
        public decimal holdMarginSale { get; set; }

        public override string MyToString()
        {
            // Ints and decimals are written through their default ToString, which follows the
            // current culture; a decimal holding 12.50 keeps its trailing zero and is written as
            // 12.50 in that culture's form.
            return accountNo + "@" + status + "@" + exchangeNo + "@" + contractNo + "@" + orderNo
                + "@" + orderNumber + "@" + filledNumber + "@" + filledAdvPrice + "@" + buyHoldNumber
                + "@" + buyHoldOpenPrice + "@" + buyHoldPrice + "@" + saleHoldNumber + "@" + saleHoldOpenPrice
                + "@" + saleHoldPrice + "@" + isCanceled + "@" + filledTotalFee + "@" + holdType
                + "@" + holdMarginBuy + "@" + holdMarginSale;
        }
        /// <summary>
        /// 需要19个字段，少于19个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Indexes 0 to 18 are read below, so the line needs at least 18 '@' separators, and
            // any extra trailing fields are ignored.
            string[] tStr = temp.Split('@');
            accountNo = tStr[0];
            // status is an int, unlike accountNo beside it, so its text goes through
            // CommonFunction.StringToInt rather than being stored as received.
            status = CommonFunction.StringToInt(tStr[1]);
            exchangeNo = tStr[2];
            contractNo = tStr[3];
            orderNo = tStr[4];
            orderNumber = CommonFunction.StringToInt(tStr[5]);
            filledNumber = CommonFunction.StringToInt(tStr[6]);
            // The price, fee and margin positions 7, 9, 10, 12, 13, 15, 17 and 18 are decimals,
            // while positions 1, 5, 6, 8 and 11 are ints, so each index must keep the converter
            // that matches its property's type.
            filledAdvPrice = CommonFunction.StringToDecimal(tStr[7]);
            buyHoldNumber = CommonFunction.StringToInt(tStr[8]);
            buyHoldOpenPrice = CommonFunction.StringToDecimal(tStr[9]);
            buyHoldPrice = CommonFunction.StringToDecimal(tStr[10]);
            saleHoldNumber = CommonFunction.StringToInt(tStr[11]);
            saleHoldOpenPrice = CommonFunction.StringToDecimal(tStr[12]);
            saleHoldPrice = CommonFunction.StringToDecimal(tStr[13]);
            // isCanceled and holdType stay as raw strings, so their codes are taken exactly as
            // received.
            isCanceled = tStr[14];
            filledTotalFee = CommonFunction.StringToDecimal(tStr[15]);
            holdType = tStr[16];
            holdMarginBuy = CommonFunction.StringToDecimal(tStr[17]);
            holdMarginSale = CommonFunction.StringToDecimal(tStr[18]);
        }

        /// <summary>
        /// The name order here matches MyToString, so splitting this header and a data line on '@'
        /// pairs each name with its value by index.
        /// </summary>
        public static string MyPropToString()
        {
            return "accountNo@status@exchangeNo@contractNo@orderNo@orderNumber@filledNumber@filledAdvPrice"
                + "@buyHoldNumber@buyHoldOpenPrice@buyHoldPrice@saleHoldNumber@saleHoldOpenPrice"
                + "@saleHoldPrice@isCanceled@filledTotalFee@holdType@holdMarginBuy@holdMarginSale";
        }
    }
}
