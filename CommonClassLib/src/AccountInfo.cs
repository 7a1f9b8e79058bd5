/*
 * Carries one account's money figures, along with order and position fields, as a single line of
 * text with '@' between the fields. MyToString writes 37 values in a fixed order. MyReadString
 * splits such a line and assigns the values back by position. MyPropToString returns the matching
 * property names in that same order, so all three must change together. A reader treats the first
 * 15 positions as required and reads each later one only if it is present, so shorter lines with
 * fewer fields still load.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// Overrides the MyToString and MyReadString pair from NetParent. The order in which properties
    /// are declared is not the wire order; the wire order is fixed by those two methods.
    /// </summary>
    public class AccountInfo : NetParent
    {
        /// <summary>
        /// Declared first but written at position 14, after outMoney.
        /// </summary>
        public String clientNo { get; set; }
        public String accountNo { get; set; }
        public String currencyNo { get; set; }
        public Decimal available { get; set; }
        public Decimal yAvailable { get; set; }
        public Decimal canCashOut { get; set; }
        public Decimal money { get; set; }
        public Decimal expiredProfit { get; set; }
        public Decimal frozenDeposit { get; set; }
        public Decimal fee { get; set; }
        public Decimal deposit { get; set; }
        public Decimal keepDeposit { get; set; }
        /// <summary>
        /// Written as an integer and read back with CommonFunction.StringToInt, while the money
        /// fields use StringToDecimal.
        /// </summary>
        public Int32 status { get; set; }
        public Decimal inMoney { get; set; }
        public Decimal outMoney { get; set; }
        public Decimal unexpiredProfit { get; set; }
        public Decimal todayTotal { get; set; }
        public Decimal unaccountProfit { get; set; }
        public Decimal royalty { get; set; }
        public String exchangeNo { get; set; }
        public String contractNo { get; set; }
        public String orderNo { get; set; }
        public Int32 orderNumber { get; set; }
        public Int32 filledNumber { get; set; }
        public Decimal filledAdvPrice { get; set; }
        public Int32 buyHoldNumber { get; set; }
        public Decimal buyHoldOpenPrice { get; set; }
        public Decimal buyHoldPrice { get; set; }
        public Int32 saleHoldNumber { get; set; }
        public Decimal saleHoldOpenPrice { get; set; }
        public Decimal saleHoldPrice { get; set; }
        /// <summary>
        /// Kept as text and copied to and from position 31 unchanged.
        /// </summary>
        public String isCanceled { get; set; }
        public Decimal filledTotalFee { get; set; }
        public Decimal credit { get; set; }
        public Decimal marginReal { get; set; }
        public Decimal marginKeepReal { get; set; }
        public Decimal freezenMoneyReal { get; set; }

        /// <summary>
        /// Joins every property with '@' in wire order. Positions 0 to 14 form the required block
        /// ending in clientNo, and positions 15 to 36 form the optional tail ending in
        /// freezenMoneyReal. A null string adds nothing, so a null exchangeNo becomes an empty
        /// field between two '@' and reads back as an empty string rather than null.
        /// </summary>
        public override String MyToString()
        {
            // Decimal and Int32 values become text through string concatenation, which uses their
            // ToString under the current culture. An '@' inside any string field would add a
            // separator and shift every later position when the line is read.
            return accountNo + "@" + currencyNo + "@" + available + "@"
                + yAvailable + "@" + canCashOut + "@" + money + "@"
                + expiredProfit + "@" + frozenDeposit + "@" + fee + "@"
                + deposit + "@" + keepDeposit + "@"
                + status + "@" + inMoney + "@" + outMoney + "@"
                + clientNo + "@" + unexpiredProfit + "@" + todayTotal + "@" + unaccountProfit + "@" + royalty
                + "@" + exchangeNo + "@" + contractNo + "@" + orderNo + "@" + orderNumber + "@" + filledNumber + "@" + filledAdvPrice
                + "@" + buyHoldNumber + "@" + buyHoldOpenPrice + "@" + buyHoldPrice
                + "@" + saleHoldNumber + "@" + saleHoldOpenPrice + "@" + saleHoldPrice
                + "@" + isCanceled + "@" + filledTotalFee
                + "@" + credit + "@" + marginReal + "@" + marginKeepReal + "@" + freezenMoneyReal;

        }
        /// <summary>
        /// Parses a line produced by MyToString. Indices 0 to 14 are read without checks, so a line
        /// with fewer than 15 parts throws IndexOutOfRangeException. Each index from 15 up is
        /// guarded by a length test. Fields whose index lies beyond the end of the line keep
        /// whatever value the object already had; they are not reset. Example: a 20-part line sets
        /// everything up to exchangeNo at index 19 and leaves contractNo through freezenMoneyReal
        /// untouched.
        /// </summary>
        public override void MyReadString(String temp)
        {
            // Split has no limit here, so any parts beyond index 36 are simply ignored.
            String[] tempArraty = temp.Split('@');
            accountNo = tempArraty[0];
            currencyNo = tempArraty[1];
            available = CommonFunction.StringToDecimal(tempArraty[2]);
            yAvailable = CommonFunction.StringToDecimal(tempArraty[3]);
            canCashOut = CommonFunction.StringToDecimal(tempArraty[4]); ;
            money = CommonFunction.StringToDecimal(tempArraty[5]);
            expiredProfit = CommonFunction.StringToDecimal(tempArraty[6]);
            frozenDeposit = CommonFunction.StringToDecimal(tempArraty[7]);
            fee = CommonFunction.StringToDecimal(tempArraty[8]);
            deposit = CommonFunction.StringToDecimal(tempArraty[9]);
            keepDeposit = CommonFunction.StringToDecimal(tempArraty[10]);
            status = CommonFunction.StringToInt(tempArraty[11]);
            inMoney = CommonFunction.StringToDecimal(tempArraty[12]);
            outMoney = CommonFunction.StringToDecimal(tempArraty[13]);
            // clientNo is the last required part, so its index of 14 sets the minimum line length
            // at 15 parts.
            clientNo = tempArraty[14];
            // Each guard checks Length > n before reading index n, adding one optional field at a
            // time in the same order MyToString writes them.
            if (tempArraty.Length > 15)
            {
                unexpiredProfit = CommonFunction.StringToDecimal(tempArraty[15]);
            }
            if (tempArraty.Length > 16)
            {
                todayTotal = CommonFunction.StringToDecimal(tempArraty[16]);
            }
            if (tempArraty.Length > 17)
            {
                unaccountProfit = CommonFunction.StringToDecimal(tempArraty[17]);
            }
            if (tempArraty.Length > 18)
            {
                royalty = CommonFunction.StringToDecimal(tempArraty[18]);
            }
            if (tempArraty.Length > 19)
            {
                exchangeNo = tempArraty[19];
            }
            if (tempArraty.Length > 20)
            {
                contractNo = tempArraty[20];
            }
            if (tempArraty.Length > 21)
            {
                orderNo = tempArraty[21];
            }
            if (tempArraty.Length > 22)
            {
                orderNumber = CommonFunction.StringToInt(tempArraty[22]);
            }
            if (tempArraty.Length > 23)
            {
                filledNumber = CommonFunction.StringToInt(tempArraty[23]);
            }
            if (tempArraty.Length > 24)
            {
                filledAdvPrice = CommonFunction.StringToDecimal(tempArraty[24]);
            }
            if (tempArraty.Length > 25)
            {
                buyHoldNumber = CommonFunction.StringToInt(tempArraty[25]);
            }
            if (tempArraty.Length > 26)
            {
                buyHoldOpenPrice = CommonFunction.StringToDecimal(tempArraty[26]);
            }
            if (tempArraty.Length > 27)
            {
                buyHoldPrice = CommonFunction.StringToDecimal(tempArraty[27]);
            }
            if (tempArraty.Length > 28)
            {
                saleHoldNumber = CommonFunction.StringToInt(tempArraty[28]);
            }
            if (tempArraty.Length > 29)
            {
                saleHoldOpenPrice = CommonFunction.StringToDecimal(tempArraty[29]);
            }
            if (tempArraty.Length > 30)
            {
                saleHoldPrice = CommonFunction.StringToDecimal(tempArraty[30]);
            }
            if (tempArraty.Length > 31)
            {
                isCanceled = tempArraty[31];
            }
            if (tempArraty.Length > 32)
            {
                filledTotalFee = CommonFunction.StringToDecimal(tempArraty[32]);
            }
            if (tempArraty.Length > 33)
            {
                credit = CommonFunction.StringToDecimal(tempArraty[33]);
            }
            if (tempArraty.Length > 34)
            {
                marginReal = CommonFunction.StringToDecimal(tempArraty[34]);
            }
            if (tempArraty.Length > 35)
            {
                marginKeepReal = CommonFunction.StringToDecimal(tempArraty[35]);
            }
            if (tempArraty.Length > 36)
            {
                freezenMoneyReal = CommonFunction.StringToDecimal(tempArraty[36]);
            }

        }
        /// <summary>
        /// Header for the same layout: 37 names joined by '@' in MyToString order. For example,
        /// position 14 is clientNo in both.
        /// </summary>
        public static String MyPropToString()
        {
            return "accountNo@currencyNo@available@yAvailable@canCashOut@money@expiredProfit@frozenDeposit@fee"
                + "@deposit@keepDeposit@status@inMoney@outMoney@clientNo@unexpiredProfit@todayTotal@unaccountProfit"
                + "@royalty@exchangeNo@contractNo@orderNo@orderNumber@filledNumber@filledAdvPrice"
                + "@buyHoldNumber@buyHoldOpenPrice@buyHoldPrice@saleHoldNumber@saleHoldOpenPrice@saleHoldPrice@isCanceled"
                + "@filledTotalFee@credit@marginReal@marginKeepReal@freezenMoneyReal";
        }
    }
}
