using System;

namespace CommonClassLib
{
    /// <summary>
    /// 结算单上日持仓
    /// </summary>
    [Serializable]
    public class SettleTyHold : NetParent
    {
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
        /// 持仓量
        /// </summary>
        public int FholdVol { get; set; }
        /// <summary>
        /// 买卖 1:买 2:卖
        /// </summary>
        public string FDirect { get; set; }

        public override string MyToString()
        {
            return FClientNo + "@" + FExchangeNo + "@" + FCommodityNo + "@" + FContractNo
                + "@" + FDeliveryPeriod + "@" + FholdVol + "@" + FDirect;
        }
        /// <summary>
        /// 需要7个字段，少于7个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] tStr = temp.Split('@');
            FClientNo = tStr[0];
            FExchangeNo = tStr[1];
            FCommodityNo = tStr[2];
            FContractNo = tStr[3];
            FDeliveryPeriod = tStr[4];
            FholdVol = CommonFunction.StringToInt(tStr[5]);
            FDirect = tStr[6];
        }

        public static string MyPropToString()
        {
            return "FClientNo@FExchangeNo@FCommodityNo@FContractNo@FDeliveryPeriod@FholdVol@FDirect";
        }
    }
}
