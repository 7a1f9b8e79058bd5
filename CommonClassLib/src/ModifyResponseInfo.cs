/*
 * Carries the reply to an order-modify request as twenty text fields and converts it to and from
 * an '@'-separated string. The fields cover the original and new order numbers, quantities and
 * prices, the modify date and time, an error code and trigger prices. MyToString, MyReadString and
 * MyPropToString share one field order, which differs from ModifyInfo's: there is no userType or
 * tradePwd, modifyNo follows orderNo, and modifyDate, modifyTime and errorCode come before
 * FIsRiskOrder. The two trigger-price fields at the end are optional when reading.
 */
using System;

namespace CommonClassLib
{
    #region ModifyResponseInfo
    /// <summary>
    /// 订单修改应答
    /// </summary>
    [Serializable]
    public class ModifyResponseInfo : NetParent
    {
        #region Model
        private string _userid;
        private string _accountno;
        private string _orderno;
        private string _modifyno;
        private string _exchangecode;
        private string _code;
        private string _buysale;
        private string _ordernumber;
        private string _orderprice;
        private string _filledNumber;
        private string _modifynumber;
        private string _modifyprice;
        private string _tradetype;
        private string _pricetype;
        private string _modifydate;
        private string _modifytime;
        private string _errorcode;
        private string _FIsRiskOrder;
        private string _triggerPrice;
        private string _modifyTriggerPrice;
        public string userId
        {
            set { _userid = value; }
            get { return _userid; }
        }
        /// <summary>
        /// FAccountNo
        /// </summary>
        public string accountNo
        {
            set { _accountno = value; }
            get { return _accountno; }
        }
        /// <summary>
        /// 原委托单号
        /// </summary>
        public string orderNo
        {
            set { _orderno = value; }
            get { return _orderno; }
        }
        /// <summary>
        /// 修单委托单号
        /// </summary>
        public string modifyNo
        {
            set { _modifyno = value; }
            get { return _modifyno; }
        }
        /// <summary>
        /// FExchangeCode
        /// </summary>
        public string exchangeCode
        {
            set { _exchangecode = value; }
            get { return _exchangecode; }
        }
        /// <summary>
        /// FCode
        /// </summary>
        public string code
        {
            set { _code = value; }
            get { return _code; }
        }
        /// <summary>
        /// FBuySale
        /// </summary>
        public string buySale
        {
            set { _buysale = value; }
            get { return _buysale; }
        }
        /// <summary>
        /// 原委托量
        /// </summary>
        public string orderNumber
        {
            set { _ordernumber = value; }
            get { return _ordernumber; }
        }
        /// <summary>
        /// 原委托价
        /// </summary>
        public string orderPrice
        {
            set { _orderprice = value; }
            get { return _orderprice; }
        }
        /// <summary>
        /// 原委托成交量
        /// </summary>
        public string filledNumber
        {
            set { _filledNumber = value; }
            get { return _filledNumber; }
        }
        /// <summary>
        /// 改单委托量
        /// </summary>
        public string modifyNumber
        {
            set { _modifynumber = value; }
            get { return _modifynumber; }
        }
        /// <summary>
        /// 改单委托价
        /// </summary>
        public string modifyPrice
        {
            set { _modifyprice = value; }
            get { return _modifyprice; }
        }
        /// <summary>
        /// FTradeType
        /// </summary>
        public string tradeType
        {
            set { _tradetype = value; }
            get { return _tradetype; }
        }
        /// <summary>
        /// FPriceType
        /// </summary>
        public string priceType
        {
            set { _pricetype = value; }
            get { return _pricetype; }
        }
        /// <summary>
        /// 子系统委托改单日期
        /// </summary>
        public string modifyDate
        {
            set { _modifydate = value; }
            get { return _modifydate; }
        }
        /// <summary>
        /// 子系统委托改单时间
        /// </summary>
        public string modifyTime
        {
            set { _modifytime = value; }
            get { return _modifytime; }
        }
        /// <summary>
        /// 1000:      改单申报成功
        /// </summary>
        public string errorCode
        {
            set { _errorcode = value; }
            get { return _errorcode; }
        }
        /// <summary>
        /// FIsRiskOrder
        /// </summary>
        public string FIsRiskOrder
        {
            set { _FIsRiskOrder = value; }
            get { return _FIsRiskOrder; }
        }
        public string triggerPrice
        {
            set { _triggerPrice = value; }
            get { return _triggerPrice; }
        }
        public string modifyTriggerPrice
        {
            set { _modifyTriggerPrice = value; }
            get { return _modifyTriggerPrice; }
        }
        #endregion Model
        public override string MyToString()
        {
            // Fields are joined with '@' without escaping, so a value containing '@' would shift
            // every later field on reading. Null fields become empty parts, giving 19 separators
            // in every result.
            string temp = this.userId + "@" +
                          this.accountNo + "@" +
                          this.orderNo + "@" +
                          this.modifyNo + "@" +
                          this.exchangeCode + "@" +
                          this.code + "@" +
                          this.buySale + "@" +
                          this.orderNumber + "@" +
                          this.orderPrice + "@" +
                          this.filledNumber + "@" +
                          this.modifyNumber + "@" +
                          this.modifyPrice + "@" +
                          this.tradeType + "@" +
                          this.priceType + "@" +
                          this.modifyDate + "@" +
                          this.modifyTime + "@" +
                          this.errorCode + "@" +
                          this.FIsRiskOrder + "@" +
                          this.triggerPrice + "@" +
                          this.modifyTriggerPrice;
            return temp;
        }
        public override void MyReadString(string temp)
        {
            // Unlike ModifyInfo, no extra parts are joined back here. Indexes 0 to 17 are
            // required, and a shorter string throws IndexOutOfRangeException after the earlier
            // properties are set. For example, an errorCode sits at index 16, so a 17-part string
            // fails only on FIsRiskOrder.
            string[] splitList = temp.Split('@');
            userId = splitList[0];
            accountNo = splitList[1];
            orderNo = splitList[2];
            modifyNo = splitList[3];
            exchangeCode = splitList[4];
            code = splitList[5];
            buySale = splitList[6];
            orderNumber = splitList[7];
            orderPrice = splitList[8];
            filledNumber = splitList[9];
            modifyNumber = splitList[10];
            modifyPrice = splitList[11];
            tradeType = splitList[12];
            priceType = splitList[13];
            modifyDate = splitList[14];
            modifyTime = splitList[15];
            errorCode = splitList[16];
            FIsRiskOrder = splitList[17];
            // triggerPrice and modifyTriggerPrice are read only when their parts exist. An 18-part
            // string leaves both at whatever they held before, which is null on a new object.
            if (splitList.Length > 18)
                triggerPrice = splitList[18];
            if(splitList.Length>19)
            modifyTriggerPrice = splitList[19];
        }
        /// <summary>
        /// Names follow MyToString's order. The last three carry their '@' inside the literal, so
        /// the result is 20 names joined by '@' and pairs with a value string index for index.
        /// </summary>
        public static string MyPropToString()
        {
            string temp = "userId" + "@" +
                          "accountNo" + "@" +
                          "orderNo" + "@" +
                          "modifyNo" + "@" +
                          "exchangeCode" + "@" +
                          "code" + "@" +
                          "buySale" + "@" +
                          "orderNumber" + "@" +
                          "orderPrice" + "@" +
                          "filledNumber" + "@" +
                          "modifyNumber" + "@" +
                          "modifyPrice" + "@" +
                          "tradeType" + "@" +
                          "priceType" + "@" +
                          "modifyDate" + "@" +
                          "modifyTime" + "@" +
                          "errorCode" +
                          "@FIsRiskOrder" +
                          "@triggerPrice"+
                          "@modifyTriggerPrice";
            return temp;
        }
    }
    #endregion
}
