/*
 * Reply to a date change. It carries the same first twelve fields as ChangeDateInfo, followed by a
 * change number, date and time, making 15 '@'-separated fields in an order shared by the three
 * methods.
 */
using System;

namespace CommonClassLib
{
    public class ChangeDateResponseInfo : NetParent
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
        public String changeNo { get; set; }
        public String date { get; set; }
        public String time { get; set; }
        public override String MyToString()
        {
            String temp = userId + "@" + accountNo + "@" + filledNo + "@" + changeNumber +
                "@" + changePrice + "@" + changeDate + "@" + changeCommision + "@" + filledDate + "@" + oldDeliveryDate + "@" + buySale + "@" + code + "@" + exchangeNo +
                 "@" + changeNo + "@" + date + "@" + time;
            return temp;
        }
        /// <summary>
        /// All 15 parts are required. Unlike ChangeDateInfo there is no optional tail, and index 12
        /// holds changeNo here rather than oldMatchPrice. A 13-part ChangeDateInfo line therefore
        /// throws IndexOutOfRangeException when read here.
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
            // Same rule as in the request: empty means zero, and any other text is parsed by
            // CommonFunction.PaseDecimal.
            changeCommision = tempArraty[6] == "" ? Decimal.Zero : CommonFunction.PaseDecimal(tempArraty[6]);
            filledDate = tempArraty[7];
            oldDeliveryDate = tempArraty[8];
            buySale = tempArraty[9];
            code = tempArraty[10];
            exchangeNo = tempArraty[11];
            changeNo = tempArraty[12];
            date = tempArraty[13];
            time = tempArraty[14];

        }
        /// <summary>
        /// Fifteen names matching MyToString, ending in changeNo, date and time.
        /// </summary>
        public static String MyPropToString()
        {
            String temp = "userId@accountNo@filledNo@changeNumber@changePrice@changeDate@changeCommision" +
                "@filledDate@oldDeliveryDate@buySale@code@exchangeNo@changeNo@date@time";
            return temp;
        }

    }
}
