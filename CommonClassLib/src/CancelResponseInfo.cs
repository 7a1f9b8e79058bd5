/*
 * Describes the result of cancelling an order: order identifiers, quantities, price, type codes,
 * cancel date and time, and an error code, all as text. MyToString writes 20 fields joined by '@',
 * MyReadString assigns them back by index, and MyPropToString names them in the same order. Only
 * the last field, exchangeTime, may be missing from an incoming line.
 */
using System;

namespace CommonClassLib
{
    [Serializable]
    public class CancelResponseInfo : NetParent
    {
        public String userId { get; set; }
        public String accountNo { get; set; }
        public String systemNo { get; set; }
        public String orderNo { get; set; }
        public String cancelNo { get; set; }
        public String exchangeCode { get; set; }
        public String code { get; set; }
        public String buySale { get; set; }
        public String orderNumber { get; set; }
        public String orderPrice { get; set; }
        public String filledNumber { get; set; }
        public String cancelNumber { get; set; }
        public String tradeType { get; set; }
        public String priceType { get; set; }
        public String htsType { get; set; }
        public String cancelDate { get; set; }
        public String cancelTime { get; set; }
        public String errorCode { get; set; }
        public String FIsRiskOrder { get; set; }
        public String exchangeTime { get; set; }

        /// <summary>
        /// Every property is a string, so nothing is formatted here; null values become empty
        /// fields.
        /// </summary>
        public override String MyToString()
        {
            String temp = userId + "@" + accountNo + "@" + systemNo + "@" + orderNo + "@" + cancelNo + "@" +
                exchangeCode + "@" + code + "@"
                + buySale + "@" + orderNumber + "@" + orderPrice + "@"
                + filledNumber + "@" + cancelNumber
                + "@" + tradeType + "@" + priceType + "@" + htsType + "@" + cancelDate + "@" + cancelTime + "@" + errorCode + "@" + FIsRiskOrder + "@" + exchangeTime;

            return temp;

        }
        /// <summary>
        /// Indices 0 to 18 are read unguarded, so a line with fewer than 19 parts throws. A 19-part
        /// line loads everything except exchangeTime, which keeps its earlier value.
        /// </summary>
        public override void MyReadString(String temp)
        {
            String[] tempArraty = temp.Split('@');
            userId = tempArraty[0];
            accountNo = tempArraty[1];
            systemNo = tempArraty[2];
            orderNo = tempArraty[3];
            cancelNo = tempArraty[4];
            exchangeCode = tempArraty[5];
            code = tempArraty[6];
            buySale = tempArraty[7];
            // Quantities and price stay as text, and nothing checks that they are numeric.
            orderNumber = tempArraty[8];
            orderPrice = tempArraty[9];
            filledNumber = tempArraty[10];
            cancelNumber = tempArraty[11];
            tradeType = tempArraty[12];
            priceType = tempArraty[13];
            htsType = tempArraty[14];
            cancelDate = tempArraty[15];
            cancelTime = tempArraty[16];
            errorCode = tempArraty[17];
            FIsRiskOrder = tempArraty[18];
            if (tempArraty.Length > 19)
            {
                exchangeTime = tempArraty[19];
            }
        }
        /// <summary>
        /// The pieces are concatenated so that each name is separated by exactly one '@'. The joins
        /// after cancelNo and after code each line up, giving 20 names.
        /// </summary>
        public static String MyPropToString()
        {
            String temp = "userId@accountNo@systemNo@orderNo@cancelNo" + "@exchangeCode@code@"
                + "buySale@orderNumber@orderPrice"
                + "@filledNumber@cancelNumber" + "@tradeType@priceType@htsType@cancelDate@cancelTime@errorCode@FIsRiskOrder@exchangeTime";
            return temp;
        }
    }
}
