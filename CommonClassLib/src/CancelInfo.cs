/*
 * Turns a cancel-order record of 17 string fields into one '@'-separated line and back, and
 * supplies the matching line of field names. MyToString writes the fields in a fixed order,
 * MyReadString splits a line and assigns the parts by position, and MyPropToString lists the names
 * in that same order, so adding or moving a field means changing all three together.
 */
using System;

namespace CommonClassLib
{
    [Serializable]
    public class CancelInfo : NetParent
    {
        /// <summary>
        /// Every field is kept as text, so numbers such as prices and quantities are neither parsed
        /// nor checked here.
        /// </summary>
        public String userId { get; set; }
        public String userType { get; set; }
        public String accountNo { get; set; }
        public String tradePwd { get; set; }
        public String isSimulation { get; set; }
        public String systemNo { get; set; }
        public String orderNo { get; set; }
        public String exchangeCode { get; set; }
        public String code { get; set; }
        public String buySale { get; set; }
        public String orderNumber { get; set; }
        public String orderPrice { get; set; }
        public String filledNumber { get; set; }
        public String tradeType { get; set; }
        public String priceType { get; set; }
        public String htsType { get; set; }
        public String FIsRiskOrder { get; set; }

        public override String MyToString()
        {
            // A null property adds nothing between its separators, so a record with only userId
            // "u1" set becomes "u1" followed by sixteen '@'.
            String temp = userId + "@" + userType + "@" + accountNo + "@" + tradePwd + "@" + isSimulation + "@" +
                systemNo + "@" + orderNo + "@"
                + exchangeCode + "@" + code + "@" + buySale + "@" + orderNumber
                + "@" + orderPrice + "@" + filledNumber
                + "@" + tradeType + "@" + priceType + "@" + htsType + "@" + FIsRiskOrder;
            return temp;
        }
        /// <summary>
        /// There are no optional fields, so a line written with fewer than 17 parts cannot be read.
        /// </summary>
        public override void MyReadString(String temp)
        {
            // 17 matches the field count and 3 is the index of tradePwd in this order.
            String[] tempArraty = joinExtraParts(temp.Split('@'), 17, 3);
            userId = tempArraty[0];
            userType = tempArraty[1];
            accountNo = tempArraty[2];
            tradePwd = tempArraty[3];
            isSimulation = tempArraty[4];
            systemNo = tempArraty[5];
            orderNo = tempArraty[6];
            exchangeCode = tempArraty[7];
            code = tempArraty[8];
            buySale = tempArraty[9];
            orderNumber = tempArraty[10];
            orderPrice = tempArraty[11];
            filledNumber = tempArraty[12];
            tradeType = tempArraty[13];
            priceType = tempArraty[14];
            htsType = tempArraty[15];
            FIsRiskOrder = tempArraty[16];

        }
        /// <summary>
        /// Static, so the header can be built without any record.
        /// </summary>
        public static String MyPropToString()
        {
            // The names must stay in the order used by MyToString and MyReadString.
            String temp = "userId@userType@accountNo@tradePwd@isSimulation@systemNo@orderNo@exchangeCode@code@buySale@orderNumber@orderPrice" +
                "@filledNumber@tradeType@priceType@htsType" + "@FIsRiskOrder";
            return temp;
        }
    }
}
