/*
 * Holds one fill as strings. The last string of an RTD topic must match a field name exactly for
 * GetValue to read it.
 */
namespace ExcelLib
{
    /// <summary>
    /// 成交(FILCST01)
    /// </summary>
    public class InfoFilled
    {
        public string fillNo;
        public string orderNo;
        public string systemNo;
        public string localNo;
        public string exchangeNo;
        public string code;
        public string buySale;
        public string filledNum;
        public string filledPrice;
        public string filledDate;
        public string filledTime;
    }
}
