/*
 * Carries one held-position detail and converts it to and from an '@'-joined string of 15 fields.
 * The field order is fixed by MyToString and named by MyPropToString, and it differs from the
 * order in which the properties are declared. MyReadString parses the volume and the two prices
 * and accepts lines of 13 to 15 parts. Each of the three methods wraps any exception in a
 * ZDException carrying the library, class and method names and LogLevel.SYSTEMERROR.
 */
using System;

namespace CommonClassLib
{
    [Serializable()]
    public class HoldDetailResponseInfo : NetParent
    {
        /// <summary>
        /// 日期
        /// </summary>
        public string FMatchDate
        {
            get;
            set;
        }
        /// <summary>
        /// 序号
        /// </summary>
        public string FMatchNo
        {
            get;
            set;
        }
        /// <summary>
        /// 客户代码
        /// </summary>
        public string FClientNo
        {
            get;
            set;
        }
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string FExchangeNo
        {
            get;
            set;
        }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string FCommodityNo
        {
            get;
            set;
        }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string FContractNo
        {
            get;
            set;
        }
        /// <summary>
        /// 买卖
        /// </summary>
        public string FDirect
        {
            get;
            set;
        }
        /// <summary>
        /// 持仓量
        /// </summary>
        public int FHoldVol
        {
            get;
            set;
        }
        /// <summary>
        /// 持仓价格
        /// </summary>
        public decimal FHoldPrice
        {
            get;
            set;
        }
        /// <summary>
        /// 币种代码
        /// </summary>
        public string FCurrencyNo
        {
            get;
            set;
        }
        /// <summary>
        /// 强平价格
        /// </summary>
        public decimal FForciblyClosePrice
        {
            get;
            set;
        }
        /// <summary>
        /// 资金账号
        /// </summary>
        public string FAccount
        {
            get;
            set;
        }
        ///<summary>
        ///订单类型
        ///</summary>
        public string FHoldType
        {
            get;
            set;
        }
        /// <summary>
        /// 交割日期
        /// </summary>
        public string deliveryDate
        {
            get;
            set;
        }
        /// <summary>
        /// 交易所名称
        /// </summary>
        public string FExChangeName
        {
            get;
            set;
        }
        /// <summary>
        /// 币种名称
        /// </summary>
        public string FCurrencyName
        {
            get;
            set;
        }
        /// <summary>
        /// 交易所合约代码
        /// </summary>
        public string FCode
        {
            get;
            set;
        }
        /// <summary>
        /// 持仓保证金
        /// </summary>
        public decimal holdMargin
        {
            get;
            set;
        }
        /// <summary>
        /// pingcangVol, FExChangeName, FCurrencyName and FCode are not part of the text form, so
        /// they are lost in a MyToString and MyReadString round trip. pingcangVol starts at 0.
        /// </summary>
        public int pingcangVol = 0;
        public override string MyToString()
        {
            string temp = "";
            try
            {
                // Decimals are written with their default ToString, so the current culture decides
                // the decimal mark. Null strings become empty parts, and holdMargin is always
                // written, even when it is 0.
                temp = FClientNo + "@" + FAccount + "@" + FExchangeNo + "@" + FCurrencyNo + "@" + FCommodityNo + "@" + FContractNo + "@" +
                     FMatchDate + "@" + FMatchNo + "@" + FDirect + "@" + FHoldVol + "@" + FHoldPrice + "@" + FForciblyClosePrice + "@" +
                     FHoldType + "@" + deliveryDate + "@" + holdMargin;
            }
            catch (Exception exp)
            {
                throw new CommonClassLib.ZDException(exp, "CommonClassLib", "HoldDetailResponseInfo", "MyToString", LogLevel.SYSTEMERROR);
            }
            return temp;
        }
        public override void MyReadString(string temp)
        {
            try
            {
                // Needs at least 13 parts. With fewer, the indexing throws and the error reaches
                // the caller as a ZDException.
                string[] tarr = temp.Split('@');
                this.FClientNo = tarr[0];
                this.FAccount = tarr[1];
                this.FExchangeNo = tarr[2];
                this.FCurrencyNo = tarr[3];
                this.FCommodityNo = tarr[4];
                this.FContractNo = tarr[5];
                this.FMatchDate = tarr[6];
                this.FMatchNo = tarr[7];
                this.FDirect = tarr[8];
                // FHoldVol uses int.Parse, so an empty or non-numeric part throws and the
                // exception is wrapped. The two prices below treat an empty part as 0, and only
                // non-empty text goes through CommonFunction.PaseDecimal.
                this.FHoldVol = int.Parse(tarr[9]);
                this.FHoldPrice = tarr[10] == "" ? 0 : CommonFunction.PaseDecimal(tarr[10]);
                this.FForciblyClosePrice = tarr[11] == "" ? 0 : CommonFunction.PaseDecimal(tarr[11]);
                this.FHoldType = tarr[12];
                // The last two fields are optional. A 13-part line sets neither of them, and a
                // 14-part line sets only deliveryDate. Any field that is absent keeps its earlier
                // value on this object.
                if (tarr.Length > 13)
                {
                    this.deliveryDate = tarr[13];
                }
                if (tarr.Length > 14)
                {
                    holdMargin = CommonFunction.PaseDecimal(tarr[14]);
                }
            }
            catch (Exception exp)
            {
                throw new CommonClassLib.ZDException(exp, "CommonClassLib", "HoldDetailResponseInfo", "MyReadString", LogLevel.SYSTEMERROR);
            }
        }

        public static string MyPropToString()
        {
            string temp = "";
            try
            {
                // Same order as MyToString, so any change there must be mirrored here and in the
                // indexes used by MyReadString.
                temp = "FClientNo@FAccount@FExchangeNo@FCurrencyNo@FCommodityNo@FContractNo@FMatchDate@FMatchNo@FDirect@" +
                     "FHoldVol@FHoldPrice@FForciblyClosePrice@FHoldType@deliveryDate@holdMargin";
            }
            catch (Exception exp)
            {
                throw new CommonClassLib.ZDException(exp, "CommonClassLib", "HoldDetailResponseInfo", "MyPropToString", LogLevel.SYSTEMERROR);
            }
            return temp;
        }
    }

}
