/*
 * Carries an order-modify request of nineteen text fields and converts it to and from an
 * '@'-separated string. The fields cover the account and trade password, the original order, the
 * new quantity, price and trigger price, and a valid date. MyToString and MyPropToString list them
 * in the same order, and MyReadString reads them back by that position, so a change in order has
 * to be made in all three. The last three fields are optional when reading, so shorter strings
 * still load.
 */
using System;

namespace CommonClassLib
{
    #region ModifyInfo
    /// <summary>
    /// 订单修改
    /// </summary>
    [Serializable]
    public class ModifyInfo : NetParent
    {
        #region Model
        private string _userid;
        private string _usertype;
        private string _accountno;
        private string _tradepwd;
        private string _orderno;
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
        private string _FIsRiskOrder;
        private string _triggerPrice;
        private string _modifyTriGgerPrice;
        private string _validDate;

        public string userId
        {
            set { _userid = value; }
            get { return _userid; }
        }
        public string userType
        {
            set { _usertype = value; }
            get { return _usertype; }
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
        /// 交易密码
        /// </summary>
        public string tradePwd
        {
            set { _tradepwd = value; }
            get { return _tradepwd; }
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
        /// 原已成交量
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
            set { _modifyTriGgerPrice = value; }
            get { return _modifyTriGgerPrice; }
        }
        public string validDate
        {
            set { _validDate = value; }
            get { return _validDate; }
        }
        #endregion Model

        /// <summary>
        /// Fields are joined in a fixed order with '@' and no escaping. A trade password that itself
        /// contains '@' makes more than 19 parts; MyReadString joins the extra parts back into it.
        /// </summary>
        public override string MyToString()
        {
            // A null field is written as empty text, so the result always has exactly 18
            // separators. For example, a request with only userId "u1" set gives "u1" followed by
            // 18 '@'.
            string temp = this.userId + "@" +
                          this.userType + "@" +
                          this.accountNo + "@" +
                          this.tradePwd + "@" +
                          this.orderNo + "@" +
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
                          this.FIsRiskOrder + "@" +
                          this.triggerPrice  + "@" +
                          this.modifyTriggerPrice+"@"+
                          this.validDate;
            return temp;
        }
        public override void MyReadString(string temp)
        {
            // Indexes 0 to 15 are read unconditionally. A result with fewer than 16 parts throws
            // IndexOutOfRangeException partway through, leaving the earlier properties already
            // assigned.
            string[] splitList = joinExtraParts(temp.Split('@'), 19, 3);
            userId = splitList[0];
            userType = splitList[1];
            accountNo = splitList[2];
            tradePwd = splitList[3];
            orderNo = splitList[4];
            exchangeCode = splitList[5];
            code = splitList[6];
            buySale = splitList[7];
            orderNumber = splitList[8];
            orderPrice = splitList[9];
            filledNumber = splitList[10];
            modifyNumber = splitList[11];
            modifyPrice = splitList[12];
            tradeType = splitList[13];
            priceType = splitList[14];
            FIsRiskOrder = splitList[15];
            // triggerPrice, modifyTriggerPrice and validDate are read only when their parts exist.
            // A 16-part string leaves all three unchanged: null on a new object, or the values
            // from an earlier read on a reused one.
            if(splitList.Length > 16)
            		triggerPrice = splitList[16];
            if (splitList.Length > 17)
            modifyTriggerPrice = splitList[17];      
            if(splitList.Length>18)
            	validDate = splitList[18];
        }
        public static string MyPropToString()
        {
            string temp = "userId" + "@" +
                          "userType" + "@" +
                          "accountNo" + "@" +
                          "tradePwd" + "@" +
                          "orderNo" + "@" +
                          "exchangeCode" + "@" +
                          "code" + "@" +
                          "buySale" + "@" +
                          "orderNumber" + "@" +
                          "orderPrice" + "@" +
                          "filledNumber" + "@" +
                          "modifyNumber" + "@" +
                          "modifyPrice" + "@" +
                          "tradeType" + "@" +
                          "priceType" +
                          "@FIsRiskOrder" +
                          "@triggerPrice"+
                          "@modifyTriggerPrice"
                          +"@validDate";
            return temp;
        }
    }
    #endregion
}
