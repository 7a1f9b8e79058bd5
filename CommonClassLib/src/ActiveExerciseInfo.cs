/*
 * Carries one exercise request (user, account, volume, commission, side, code and exchange) as
 * seven '@'-separated fields, in an order shared by MyToString, MyReadString and MyPropToString.
 */
using System;

namespace CommonClassLib
{
    public class ActiveExerciseInfo : NetParent
    {
        public String userId { get; set; }
        public String accountNo { get; set; }
        public String exerciseVol { get; set; }
        public Decimal exerciseCommision { get; set; }
        public String buySale { get; set; }
        public String code { get; set; }
        public String exchangeNo { get; set; }

        public override String MyToString()
        {
            String temp = userId + "@" + accountNo + "@" + exerciseVol + "@" + exerciseCommision
                + "@" + buySale + "@" + code + "@" + exchangeNo;
            return temp;
        }
        /// <summary>
        /// All seven parts are required; a line with fewer than 7 parts throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override void MyReadString(String temp)
        {
            String[] tempArraty = temp.Split('@');
            userId = tempArraty[0];
            accountNo = tempArraty[1];
            exerciseVol = tempArraty[2];
            // An empty field becomes zero without calling CommonFunction.PaseDecimal; any other
            // text is passed to that parser.
            exerciseCommision = tempArraty[3] == "" ? Decimal.Zero : CommonFunction.PaseDecimal(tempArraty[3]);
            buySale = tempArraty[4];
            code = tempArraty[5];
            exchangeNo = tempArraty[6];

        }
        public static String MyPropToString()
        {
            String temp = "userId@accountNo@exerciseVol@exerciseCommision@buySale@code@exchangeNo";
            return temp;
        }

    }
}
