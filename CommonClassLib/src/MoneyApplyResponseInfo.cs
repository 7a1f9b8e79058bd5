/*
 * Carries one deposit or withdrawal reply, or one row of a query list, as ten '@'-separated
 * fields. The first seven are the request fields of MoneyApplyInfo in the same order, followed by
 * sequenceNo, applyDateTime and applyStatus. MyToString, MyReadString and MyPropToString must keep
 * the same positions.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 出入金申请返回，也是出入金查询列表中的一条；字段顺序与界面行 MoneyApplyDisplayInfo 相同
    /// </summary>
    [Serializable]
    public class MoneyApplyResponseInfo : NetParent
    {
        /// <summary>
        /// 客户号
        /// </summary>
        public string clientNo { get; set; }
        /// <summary>
        /// 类型 出金或入金
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 入金方式
        /// </summary>
        public string inMethod { get; set; }
        /// <summary>
        /// 用途
        /// </summary>
        public string moneyUsing { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string currencyNo { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal money { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }
        /// <summary>
        /// 申请流水号
        /// </summary>
        public string sequenceNo { get; set; }
        /// <summary>
        /// 申请时间
        /// </summary>
        public string applyDateTime { get; set; }
        /// <summary>
        /// 申请状态
        /// </summary>
        public string applyStatus { get; set; }

        public override string MyToString()
        {
            // Because the first seven fields match MoneyApplyInfo, MoneyApplyInfo.MyReadString can
            // read this string and ignore the last three. The reverse fails, since a seven-field
            // request string is short of the ten fields read here.
            return clientNo + "@" + type + "@" + inMethod + "@" + moneyUsing + "@" + currencyNo + "@" + money
                + "@" + memo + "@" + sequenceNo + "@" + applyDateTime + "@" + applyStatus;
        }
        /// <summary>
        /// 需要10个字段，少于10个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] tStr = temp.Split('@');
            clientNo = tStr[0];
            type = tStr[1];
            inMethod = tStr[2];
            moneyUsing = tStr[3];
            currencyNo = tStr[4];
            // The sixth field is the only one converted, through CommonFunction.StringToDecimal;
            // the other nine are kept exactly as received.
            money = CommonFunction.StringToDecimal(tStr[5]);
            memo = tStr[6];
            sequenceNo = tStr[7];
            applyDateTime = tStr[8];
            applyStatus = tStr[9];
        }

        public static string MyPropToString()
        {
            return "clientNo@type@inMethod@moneyUsing@currencyNo@money@memo@sequenceNo@applyDateTime"
                + "@applyStatus";
        }
    }
}
