/*
 * Stores a client's bank card details (client number, bank id, card number and name) as four
 * '@'-separated fields, in one fixed order shared by all three methods.
 */
using System;

namespace CommonClassLib
{
    public class BankInfo : NetParent
    {
        public String clientNo { get; set; }
        public String bankId { get; set; }
        public String cardNo { get; set; }
        public String name { get; set; }

        public override String MyToString()
        {
            return clientNo + "@" + bankId + "@" + cardNo + "@" + name;
        }
        /// <summary>
        /// Requires at least four parts. Extra parts created by an '@' in the name are ignored, so
        /// name keeps only the text before that '@'.
        /// </summary>
        public override void MyReadString(String temp)
        {
            String[] tempArray = temp.Split('@');
            clientNo = tempArray[0];
            bankId = tempArray[1];
            cardNo = tempArray[2];
            name = tempArray[3];

        }
        public static String MyPropToString()
        {
            return "clientNo@bankId@cardNo@name";

        }
    }
}
