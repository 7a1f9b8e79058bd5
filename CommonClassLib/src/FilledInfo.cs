/*
 * Carries one fill record for a client and converts it to and from an '@'-joined line of nine
 * fields. MyReadString reads the fields back by position, in the order MyToString writes them and
 * MyPropToString names them.
 */
using System;

namespace CommonClassLib
{
    public class FilledInfo : NetParent
    {
        public string clientNo
        {
            get;
            set;
        }
        public string exchangeNo
        {
            get;
            set;
        }
        public string code
        {
            get;
            set;
        }
        public string index
        {
            get;
            set;
        }
        public decimal matchPrice
        {
            get;
            set;
        }
        public decimal settlePrice
        {
            get;
            set;
        }
        public int matchVol
        {
            get;
            set;
        }
        public string type
        {
            get;
            set;
        }
        public string expiryDate
        {
            get;
            set;
        }
        public override string MyToString()
        {
            // The two decimals and the int are written through their default ToString, so the
            // current culture decides the number format. Null strings become empty parts.
            string rDataInfo = this.clientNo + "@" + this.exchangeNo + "@" + this.code + "@" + this.index + "@" + this.matchPrice + "@" + this.settlePrice + "@" + this.matchVol + "@" + this.type + "@" + this.expiryDate;
            return rDataInfo;
        }

        public override void MyReadString(string temp)
        {
            // Field positions are fixed. Fewer than nine parts throw IndexOutOfRangeException, and
            // an '@' inside a text value shifts every later field.
            string[] rTempStr = temp.Split('@');
            this.clientNo = rTempStr[0];
            this.exchangeNo = rTempStr[1];
            this.code = rTempStr[2];
            this.index = rTempStr[3];
            // Parts 4 to 6 are numbers and are converted by the CommonFunction helpers. Every
            // other part is stored as it arrives.
            this.matchPrice = CommonFunction.StringToDecimal(rTempStr[4]);
            this.settlePrice = CommonFunction.StringToDecimal(rTempStr[5]);
            this.matchVol = CommonFunction.StringToInt(rTempStr[6]);
            this.type = rTempStr[7];
            this.expiryDate = rTempStr[8];
        }

        /// <summary>
        /// The names must keep the same order as the indexes used in MyReadString and the
        /// concatenation in MyToString.
        /// </summary>
        public static string MyPropToString()
        {
            return "clientNo@exchangeNo@code@index@matchPrice@settlePrice@matchVol@type@expiryDate";
        }
    }
}
