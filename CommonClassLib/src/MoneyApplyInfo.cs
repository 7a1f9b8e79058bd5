/*
 * Carries one deposit or withdrawal request as seven '@'-separated fields. MyToString writes them,
 * MyReadString reads them back by position, and MyPropToString lists the names in the same order.
 * Only money is converted: it goes out as decimal text and comes back through
 * CommonFunction.StringToDecimal.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 出入金申请；字段顺序与界面行 MoneyApplyDisplayInfo 相同
    /// </summary>
    [Serializable]
    public class MoneyApplyInfo : NetParent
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

        public override string MyToString()
        {
            // money is turned into text by the decimal's own ToString with the current culture, so
            // 1500.50m goes out as 1500.50 with that culture's decimal separator. Null strings go
            // out as empty fields.
            return clientNo + "@" + type + "@" + inMethod + "@" + moneyUsing + "@" + currencyNo + "@" + money
                + "@" + memo;
        }
        /// <summary>
        /// 需要7个字段，少于7个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] tStr = temp.Split('@');
            clientNo = tStr[0];
            type = tStr[1];
            inMethod = tStr[2];
            moneyUsing = tStr[3];
            currencyNo = tStr[4];
            money = CommonFunction.StringToDecimal(tStr[5]);
            memo = tStr[6];
        }

        public static string MyPropToString()
        {
            return "clientNo@type@inMethod@moneyUsing@currencyNo@money@memo";
        }
    }
}
