/*
 * Holds an account summary for one user and account, sent as one '@'-separated line. MyToString
 * writes 29 values in a fixed order, MyReadString splits the line and assigns them by position,
 * and MyPropToString lists the property names in the same order. Most of the earlier money figures
 * are kept as raw strings and copied through unchanged, while the later ones are parsed to
 * Decimal. The first 17 positions are required, and positions 17 to 28 are read only when present.
 */
using System;

namespace CommonClassLib
{
    [Serializable]
    public class AccountResponseInfo : NetParent
    {
        /// <summary>
        /// userId is position 0 and accountNo is position 1, even though accountNo is declared
        /// further down.
        /// </summary>
        public String userId { get; set; }
        public String inMoney { get; set; }
        public String outMoney { get; set; }
        public String todayCanUse { get; set; }
        public String todayAmount { get; set; }
        public String todayBalance { get; set; }
        public String freezenMoney { get; set; }
        public String commission { get; set; }
        public String margin { get; set; }
        public String oldCanUse { get; set; }
        public String oldAmount { get; set; }
        public String oldBalance { get; set; }
        public String floatingProfit { get; set; }
        public String currencyNo { get; set; }
        public Decimal currencyRate { get; set; }
        public Decimal unexpiredProfit { get; set; }
        public Decimal unaccountProfit { get; set; }
        public Decimal keepDeposit { get; set; }
        public Decimal royalty { get; set; }
        public Decimal credit { get; set; }
        public Decimal FAddCapital { get; set; }
        public Decimal FIniEquity { get; set; }
        public Decimal marginReal { get; set; }
        public Decimal marginKeepReal { get; set; }
        public Decimal freezenMoneyReal { get; set; }

        /// <summary>
        /// These four strings are declared after the Decimal block but sit inside the required
        /// block: accountNo at 1, netProfit at 14, profitRate at 15 and riskRate at 16.
        /// </summary>
        public String accountNo { get; set; }
        public String netProfit { get; set; }
        public String profitRate { get; set; }
        public String riskRate { get; set; }
        /// <summary>
        /// The order is: 0 userId; 1 accountNo; 2 to 4 the old figures; 5 and 6 in and out money; 7
        /// to 9 today's figures; 10 to 13 freezenMoney, margin, commission and floatingProfit; 14
        /// to 16 netProfit, profitRate and riskRate. The optional tail then runs from
        /// unexpiredProfit at 17 to freezenMoneyReal at 28. Null strings are written as empty
        /// fields.
        /// </summary>
        public override String MyToString()
        {
            String temp = userId + "@" + accountNo + "@" + oldCanUse + "@" + oldBalance + "@" + oldAmount + "@" + inMoney + "@" +
                outMoney + "@" + todayCanUse + "@" + todayBalance + "@" + todayAmount + "@" + freezenMoney + "@" + margin + "@" + commission
                + "@" + floatingProfit + "@" + netProfit + "@" + profitRate + "@" + riskRate
                + "@" + unexpiredProfit + "@" + currencyNo + "@" + currencyRate + "@" + unaccountProfit
                + "@" + keepDeposit + "@" + royalty + "@" + credit + "@" + FAddCapital + "@" + FIniEquity + "@" + marginReal + "@" + marginKeepReal + "@" + freezenMoneyReal;
            return temp;
        }
        /// <summary>
        /// Indices 0 to 16 are read unguarded, so a line with fewer than 17 parts throws
        /// IndexOutOfRangeException. Each later index is read only if the array is long enough, and
        /// absent ones keep their previous values. Example: an 18-part line sets unexpiredProfit
        /// and leaves currencyNo and everything after it as they were.
        /// </summary>
        public override void MyReadString(String temp)
        {
            String[] tempArraty = temp.Split('@');
            // The string fields in this block are copied as text with no parsing, so whatever
            // number format the sender used is kept.
            userId = tempArraty[0];
            accountNo = tempArraty[1];
            oldCanUse = tempArraty[2];
            oldBalance = tempArraty[3];
            oldAmount = tempArraty[4];
            inMoney = tempArraty[5];
            outMoney = tempArraty[6];
            todayCanUse = tempArraty[7];
            todayBalance = tempArraty[8];
            todayAmount = tempArraty[9];
            freezenMoney = tempArraty[10];
            margin = tempArraty[11];
            commission = tempArraty[12];
            floatingProfit = tempArraty[13];
            netProfit = tempArraty[14];
            profitRate = tempArraty[15];
            riskRate = tempArraty[16];
            if (tempArraty.Length > 17)
            {
                unexpiredProfit = CommonFunction.StringToDecimal(tempArraty[17]);
            }
            if (tempArraty.Length > 18)
            {
                // currencyNo is text sitting between two Decimal fields, so it is copied rather
                // than parsed.
                currencyNo = tempArraty[18];
            }
            if (tempArraty.Length > 19)
            {
                currencyRate = CommonFunction.StringToDecimal(tempArraty[19]);
            }
            if (tempArraty.Length > 20)
            {
                unaccountProfit = CommonFunction.StringToDecimal(tempArraty[20]);
            }
            if (tempArraty.Length > 21)
            {
                keepDeposit = CommonFunction.StringToDecimal(tempArraty[21]);
            }
            if (tempArraty.Length > 22)
            {
                royalty = CommonFunction.StringToDecimal(tempArraty[22]);
            }
            if (tempArraty.Length > 23)
            {
                credit = CommonFunction.StringToDecimal(tempArraty[23]);
            }
            if (tempArraty.Length > 24)
            {
                FAddCapital = CommonFunction.StringToDecimal(tempArraty[24]);
            }
            if (tempArraty.Length > 25)
            {
                FIniEquity = CommonFunction.StringToDecimal(tempArraty[25]);
            }
            if (tempArraty.Length > 26)
            {
                marginReal = CommonFunction.StringToDecimal(tempArraty[26]);
            }
            if (tempArraty.Length > 27)
            {
                marginKeepReal = CommonFunction.StringToDecimal(tempArraty[27]);
            }
            if (tempArraty.Length > 28)
            {
                freezenMoneyReal = CommonFunction.StringToDecimal(tempArraty[28]);
            }

        }
        /// <summary>
        /// Names for the 29 positions, in MyToString order.
        /// </summary>
        public static String MyPropToString()
        {
            String temp = "userId@accountNo@oldCanUse@oldBalance@oldAmount@inMoney@outMoney" +
                "@todayCanUse@todayBalance@todayAmount@freezenMoney@margin@commission" +
                "@floatingProfit@netProfit@profitRate@riskRate@unexpiredProfit" +
                "@currencyNo@currencyRate@unaccountProfit@keepDeposit@royalty@credit@FAddCapital@FIniEquity@marginReal@marginKeepReal@freezenMoneyReal";
            return temp;
        }
    }
}
