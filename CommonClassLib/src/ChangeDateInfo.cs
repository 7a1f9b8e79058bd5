/*
 * Carries a request to change the date of a filled trade as 13 '@'-separated fields: fill number,
 * quantity, price, new date, commission, original fill and delivery dates, side, code, exchange,
 * and an optional old match price. MyToString, MyReadString and MyPropToString keep one order.
 */
using System;

namespace CommonClassLib
{
    public class ChangeDateInfo : NetParent
    {
        public String userId { get; set; }
        public String accountNo { get; set; }
        public String filledNo { get; set; }
        public String changeNumber { get; set; }
        public String changePrice { get; set; }
        public String changeDate { get; set; }
        public Decimal changeCommision { get; set; }
        public String filledDate { get; set; }
        public String oldDeliveryDate { get; set; }
        public String buySale { get; set; }
        public String code { get; set; }
        public String exchangeNo { get; set; }
        public String oldMatchPrice { get; set; }

        public override String MyToString()
        {
            String temp = userId + "@" + accountNo + "@" + filledNo + "@" + changeNumber +
                "@" + changePrice + "@" + changeDate + "@" + changeCommision + "@" + filledDate + "@" + oldDeliveryDate + "@" + buySale + "@" + code + "@" + exchangeNo + "@" + oldMatchPrice;
            return temp;
        }
        /// <summary>
        /// The first 12 parts are required, so fewer throws IndexOutOfRangeException. oldMatchPrice
        /// at index 12 is read only when present and otherwise keeps its value.
        /// </summary>
        public override void MyReadString(String temp)
        {
            String[] tempArraty = temp.Split('@');
            userId = tempArraty[0];
            accountNo = tempArraty[1];
            filledNo = tempArraty[2];
            changeNumber = tempArraty[3];
            changePrice = tempArraty[4];
            changeDate = tempArraty[5];
            // Empty text gives zero, and any other text goes to CommonFunction.PaseDecimal. When
            // written, changeCommision uses Decimal's own ToString, so a zero value is written as
            // "0" rather than as an empty field.
            changeCommision = tempArraty[6] == "" ? Decimal.Zero : CommonFunction.PaseDecimal(tempArraty[6]);
            filledDate = tempArraty[7];
            oldDeliveryDate = tempArraty[8];
            buySale = tempArraty[9];
            code = tempArraty[10];
            exchangeNo = tempArraty[11];
            if (tempArraty.Length > 12)
            {
                oldMatchPrice = tempArraty[12];
            }

        }
        public static String MyPropToString()
        {
            String temp = "userId@accountNo@filledNo@changeNumber@changePrice@changeDate@changeCommision" +
                "@filledDate@oldDeliveryDate@buySale@code@exchangeNo@oldMatchPrice";
            return temp;
        }
    }
}
