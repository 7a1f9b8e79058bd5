/*
 * Records one cash movement for a client as eight '@'-separated fields: serial id, date, client,
 * type and mode characters, currency, amount and remark. MyPropToString lists the names joined
 * with '@', and MyProperty gives the same names in the same order with a different separator.
 */
using System;

namespace CommonClassLib
{
    public class ClientCash : NetParent
    {
        public Int32 FSerialID { get; set; }
        public DateTime FDate { get; set; }
        public String FClientNo { get; set; }
        public Char FType { get; set; }
        public Char FMode { get; set; }
        public String FCurrencyNo { get; set; }
        public Decimal FMoney { get; set; }
        public String FRemark { get; set; }
        /// <summary>
        /// FDate uses DateTime's default ToString under the current culture, and FType and FMode
        /// are written as single characters.
        /// </summary>
        public override String MyToString()
        {
            String temp = FSerialID + "@" + FDate + "@" + FClientNo + "@" + FType + "@" + FMode + "@" + FCurrencyNo + "@" + FMoney + "@" + FRemark;
            return temp;
        }
        /// <summary>
        /// Needs at least 8 parts. Split has no limit here, unlike the three-part split in
        /// AccountSearchInfo, so FRemark receives only the text before its first '@'.
        /// </summary>
        public override void MyReadString(String temp)
        {
            String[] tempArray = temp.Split('@');
            FSerialID = CommonFunction.StringToInt(tempArray[0]);
            FDate = CommonFunction.StringToDateTime(tempArray[1]);
            FClientNo = tempArray[2];
            FType = CommonFunction.StringToChar(tempArray[3]);
            FMode = CommonFunction.StringToChar(tempArray[4]);
            FCurrencyNo = tempArray[5];
            FMoney = CommonFunction.StringToDecimal(tempArray[6]);
            FRemark = tempArray[7];
        }
        public static String MyPropToString()
        {
            String temp = "FSerialID@FDate@FClientNo@FType@FMode@FCurrencyNo@FMoney@FRemark";
            return temp;
        }
        /// <summary>
        /// Property names joined by [^@^]
        /// </summary>
        /// <returns></returns>
        public static String MyProperty()
        {
            String temp = "FSerialID[^@^]FDate[^@^]FClientNo[^@^]FType[^@^]FMode[^@^]FCurrencyNo[^@^]FMoney[^@^]FRemark";
            return temp;
        }
    }
}
