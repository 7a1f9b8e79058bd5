/*
 * Holds the exchange, commodity, contract and trade volume as four '@'-separated text fields,
 * which the three methods write, read and name in the same order.
 */
using System;

namespace CommonClassLib
{
    [Serializable]
    public class ActiveOptionInfo : NetParent
    {
        public String exchangeNo { get; set; }
        public String commodityNo { get; set; }
        public String contractNo { get; set; }
        public String tradeVol { get; set; }
        public override String MyToString()
        {
            String temp = exchangeNo + "@" + commodityNo + "@" + contractNo + "@" + tradeVol;
            return temp;
        }
        /// <summary>
        /// Needs at least 4 parts. All values, tradeVol included, are kept as strings.
        /// </summary>
        public override void MyReadString(String temp)
        {
            String[] tempArraty = temp.Split('@');
            exchangeNo = tempArraty[0];
            commodityNo = tempArraty[1];
            contractNo = tempArraty[2];
            tradeVol = tempArraty[3];

        }
        public static String MyPropToString()
        {
            String temp = "exchangeNo@commodityNo@contractNo@tradeVol";
            return temp;
        }
    }
}
