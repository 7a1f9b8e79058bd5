/*
 * Holds one order as strings, wrapped in ExcelInfo.InfoValue; a topic such as
 * ORDER001,1,orderStatus reads one of its fields by name.
 */
namespace ExcelLib
{
    /// <summary>
    /// 委托(ORDER001)
    /// </summary>
    public class InfoOrder
    {
        public string localNo;
        public string systemNo;
        public string orderNo;
        public string exchangeNo;
        public string code;
        public string buySale;
        public string orderNumber;
        public string orderPrice;
        public string orderDate;
        public string orderTime;
        public string orderStatus;
    }
}
