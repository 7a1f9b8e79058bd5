/*
 * Holds one order modification as strings; the last string of an RTD topic selects which field is
 * shown.
 */
namespace ExcelLib
{
    /// <summary>
    /// 改单(MODIFY01)
    /// </summary>
    public class InfoModify
    {
        public string systemNo;
        public string orderNo;
        public string exchangeNo;
        public string code;
        public string buySale;
        public string orderNum;
        public string orderPrice;
        public string modifyDate;
        public string modifyTime;
    }
}
