/*
 * Holds the latest quote for one exchangeCode and code. Every field except TopicId is a string
 * that RTD topics read by name through reflection. ExcelRtdServer picks a quote up when update is
 * "1", then sets update back to "0" and stores the topic ID in TopicId.
 */
namespace ExcelLib
{
    /// <summary>
    /// 行情(MARKET01)，按交易所代码和合约代码各存一条
    /// </summary>
    public class InfoMarket
    {
        public string exchangeCode;
        public string code;
        public string buyPrice;
        public string buyNumber;
        public string salePrice;
        public string saleNumber;
        public string currPrice;
        public string currNumber;
        public string high;
        public string low;
        public string open;
        public string oldClose;
        public string close;
        public string time;
        public string filledNum;
        public string holdNum;
        /// <summary>
        /// The buy prices here and the fields below give depth levels 2 to 5; level 1 is buyPrice,
        /// buyNumber, salePrice and saleNumber.
        /// </summary>
        public string buyPrice2;
        public string buyPrice3;
        public string buyPrice4;
        public string buyPrice5;
        public string buyNumber2;
        public string buyNumber3;
        public string buyNumber4;
        public string buyNumber5;
        public string salePrice2;
        public string salePrice3;
        public string salePrice4;
        public string salePrice5;
        public string saleNumber2;
        public string saleNumber3;
        public string saleNumber4;
        public string saleNumber5;
        public string hideBuyPrice;
        public string hideBuyNumber;
        public string hideSalePrice;
        public string hideSaleNumber;
        public string type;
        public string update;       //"1"为收到新行情
        public int TopicId = -1;    //对应的Excel主题，-1为还未对应
    }
}
