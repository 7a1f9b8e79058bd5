using System;

namespace CommonClassLib
{
    /// <summary>
    /// 结算单持仓明细
    /// </summary>
    [Serializable]
    public class SettleTHold : NetParent
    {
        /// <summary>
        /// 结算日期
        /// </summary>
        public DateTime FDate { get; set; }
        /// <summary>
        /// 开仓日期
        /// </summary>
        public DateTime FOpenDate { get; set; }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string FCodeNo { get; set; }
        /// <summary>
        /// 合约名称
        /// </summary>
        public string FCodeNm { get; set; }
        /// <summary>
        /// 客户代码
        /// </summary>
        public string FClientNo { get; set; }
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string FExchangeNo { get; set; }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string FCommodityNo { get; set; }
        /// <summary>
        /// 合约月份
        /// </summary>
        public string FContractNo { get; set; }
        /// <summary>
        /// 交割期
        /// </summary>
        public string FDeliveryPeriod { get; set; }
        /// <summary>
        /// 买卖 1:买 2:卖
        /// </summary>
        public string FDirect { get; set; }
        /// <summary>
        /// 持仓价
        /// </summary>
        public decimal FHoldPrice { get; set; }
        /// <summary>
        /// 结算价
        /// </summary>
        public decimal FSettlePrice { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string FCurrencyNo { get; set; }
        /// <summary>
        /// 持仓量
        /// </summary>
        public int FholdVol { get; set; }
        /// <summary>
        /// 浮动盈亏
        /// </summary>
        public decimal FHoldProfit { get; set; }
        /// <summary>
        /// 保证金
        /// </summary>
        public decimal FClientDeposit { get; set; }
        /// <summary>
        /// 商品类型 F:期货 O:期权
        /// </summary>
        public string FCommodityType { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string FCommdityNm { get; set; }
        /// <summary>
        /// 持仓金额
        /// </summary>
        public decimal FHoldTotal { get; set; }
        /// <summary>
        /// 成交方式
        /// </summary>
        public string FMatchWay { get; set; }
        /// <summary>
        /// 持仓价的显示文字，由界面按合约小数位填写，不收发
        /// </summary>
        public string FHoldPriceDisplay { get; set; }

        public override string MyToString()
        {
            // There are 20 fields, and FHoldPriceDisplay is left out, so MyReadString never
            // touches it. FDate and FOpenDate use DateTime's default ToString, including the time.
            return FDate + "@" + FOpenDate + "@" + FCodeNo + "@" + FCodeNm + "@" + FClientNo
                + "@" + FExchangeNo + "@" + FCommodityNo + "@" + FContractNo + "@" + FDeliveryPeriod
                + "@" + FDirect + "@" + FHoldPrice + "@" + FSettlePrice + "@" + FCurrencyNo + "@" + FholdVol
                + "@" + FHoldProfit + "@" + FClientDeposit + "@" + FCommodityType + "@" + FCommdityNm
                + "@" + FHoldTotal + "@" + FMatchWay;
        }
        /// <summary>
        /// 需要20个字段，少于20个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // After FCurrencyNo the order differs from SettleDelivery, because the volume sits at
            // index 13 here. The two classes therefore cannot share one parser.
            string[] tStr = temp.Split('@');
            FDate = CommonFunction.StringToDateTime(tStr[0]);
            FOpenDate = CommonFunction.StringToDateTime(tStr[1]);
            FCodeNo = tStr[2];
            FCodeNm = tStr[3];
            FClientNo = tStr[4];
            FExchangeNo = tStr[5];
            FCommodityNo = tStr[6];
            FContractNo = tStr[7];
            FDeliveryPeriod = tStr[8];
            FDirect = tStr[9];
            FHoldPrice = CommonFunction.StringToDecimal(tStr[10]);
            FSettlePrice = CommonFunction.StringToDecimal(tStr[11]);
            FCurrencyNo = tStr[12];
            // FholdVol keeps its lowercase h, and MyPropToString spells it the same way. Any
            // header lookup by name must use this spelling.
            FholdVol = CommonFunction.StringToInt(tStr[13]);
            FHoldProfit = CommonFunction.StringToDecimal(tStr[14]);
            FClientDeposit = CommonFunction.StringToDecimal(tStr[15]);
            FCommodityType = tStr[16];
            FCommdityNm = tStr[17];
            FHoldTotal = CommonFunction.StringToDecimal(tStr[18]);
            FMatchWay = tStr[19];
        }

        public static string MyPropToString()
        {
            // The names must stay in the same 20 positions that MyToString writes.
            return "FDate@FOpenDate@FCodeNo@FCodeNm@FClientNo@FExchangeNo@FCommodityNo@FContractNo"
                + "@FDeliveryPeriod@FDirect@FHoldPrice@FSettlePrice@FCurrencyNo@FholdVol@FHoldProfit"
                + "@FClientDeposit@FCommodityType@FCommdityNm@FHoldTotal@FMatchWay";
        }
    }
}
