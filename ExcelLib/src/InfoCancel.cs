/*
 * Holds one cancellation as strings; an RTD topic names one of these fields, and GetValue reads it
 * by reflection.
 */
namespace ExcelLib
{
    /// <summary>
    /// 撤单(CANCEL01)
    /// </summary>
    public class InfoCancel
    {
        public string systemNo;
        public string orderNo;
        public string cancelNo;
        public string exchangeNo;
        public string code;
        public string buySale;
        public string cancelNum;
        public string cancelDate;
        public string cancelTime;
    }
}
