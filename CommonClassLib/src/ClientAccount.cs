/*
 * Holds one client account's daily balances in a single currency and sends them as 19
 * '@'-separated fields. MyToString writes them in declaration order, MyReadString reads them back
 * by the same positions, and MyPropToString lists the names in that order. Unlike AccountInfo and
 * AccountResponseInfo, every field here is required and there is no optional tail.
 */
using System;

namespace CommonClassLib
{
    [Serializable]
    public class ClientAccount : NetParent
    {
        public String userId { get; set; }
        public String accountNo { get; set; }
        public String currencyNo { get; set; }
        public Decimal todayCanUse { get; set; }
        public Decimal todayBalance { get; set; }
        public Decimal todayCanOut { get; set; }
        public Decimal todayAmount { get; set; }
        public Decimal frozenMoney { get; set; }
        public Decimal deposit { get; set; }
        public Decimal keepDeposit { get; set; }
        public Decimal fee { get; set; }
        public Decimal expiredProfit { get; set; }
        /// <summary>
        /// yestdayCanOut is at position 12. netProfit, at position 13, is text while its neighbours
        /// are Decimal.
        /// </summary>
        public Decimal yestdayCanOut { get; set; }
        public String netProfit { get; set; }
        public Int32 status { get; set; }
        public Decimal inMoney { get; set; }
        public Decimal outMoney { get; set; }
        public Decimal unExpiredProfit { get; set; }
        public Decimal unAccountProfit { get; set; }


        /// <summary>
        /// Decimals are formatted by their ToString under the current culture and parsed back by
        /// CommonFunction.StringToDecimal, so the reading side must accept what that ToString
        /// produces.
        /// </summary>
        public override String MyToString()
        {
            String temp = userId + "@" + accountNo + "@" + currencyNo + "@"
                + todayCanUse + "@" + todayBalance + "@" + todayCanOut + "@"
                + todayAmount + "@" + frozenMoney + "@" + deposit + "@" + keepDeposit + "@" + fee + "@"
                + expiredProfit + "@" + yestdayCanOut + "@"
                + netProfit + "@" + status + "@" + inMoney + "@" + outMoney + "@" + unExpiredProfit
                + "@" + unAccountProfit
                ;

            return temp;


        }
        /// <summary>
        /// Reads indices 0 to 18 with no length checks. A line with fewer than 19 parts throws
        /// IndexOutOfRangeException, leaving the fields before the failing index already assigned.
        /// Example: an 18-part line sets userId through unExpiredProfit and then throws at
        /// unAccountProfit.
        /// </summary>
        public override void MyReadString(String temp)
        {
            String[] tempArraty = temp.Split('@');
            userId = tempArraty[0];
            accountNo = tempArraty[1];
            currencyNo = tempArraty[2];
            todayCanUse = CommonFunction.StringToDecimal(tempArraty[3]);
            todayBalance = CommonFunction.StringToDecimal(tempArraty[4]);
            todayCanOut = CommonFunction.StringToDecimal(tempArraty[5]);
            todayAmount = CommonFunction.StringToDecimal(tempArraty[6]);
            frozenMoney = CommonFunction.StringToDecimal(tempArraty[7]);
            deposit = CommonFunction.StringToDecimal(tempArraty[8]);
            keepDeposit = CommonFunction.StringToDecimal(tempArraty[9]);
            fee = CommonFunction.StringToDecimal(tempArraty[10]);
            expiredProfit = CommonFunction.StringToDecimal(tempArraty[11]);
            yestdayCanOut = CommonFunction.StringToDecimal(tempArraty[12]);
            netProfit = tempArraty[13];
            // status is the only Int32 field and goes through StringToInt.
            status = CommonFunction.StringToInt(tempArraty[14]);
            inMoney = CommonFunction.StringToDecimal(tempArraty[15]);
            outMoney = CommonFunction.StringToDecimal(tempArraty[16]);
            unExpiredProfit = CommonFunction.StringToDecimal(tempArraty[17]);
            unAccountProfit = CommonFunction.StringToDecimal(tempArraty[18]);
        }
        /// <summary>
        /// One string holding the 19 names in MyToString order.
        /// </summary>
        public static String MyPropToString()
        {
            String temp = "userId@accountNo@currencyNo@todayCanUse@todayBalance@todayCanOut@todayAmount@frozenMoney@deposit@keepDeposit@fee@expiredProfit@yestdayCanOut@netProfit@status@inMoney@outMoney@unExpiredProfit@unAccountProfit";
            return temp;
        }

    }
}
