/*
 * Holds one contract's reference data (codes and names, currency, multiplier, tick sizes, price
 * and decimal places, fees, margins, key days and option details) and moves it as a 37-field
 * '@'-delimited string. MyToString writes all 37 positions and formats FPrice to FDotNum decimal
 * places. MyReadString requires the first 16 positions and fills each later one only when the
 * split string is long enough, so a shorter string leaves those properties at their defaults.
 * MyPropToString gives the field names in the same 37 positions. FDotNum is read before the option
 * strike price because that price is rounded to FDotNum places.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// Serializable marks the type for .NET binary serialization as well as the '@' string form.
    /// </summary>
    [Serializable]
    public class UseContract : NetParent
    {
        /// <summary>
        /// code is position 0 of the wire string.
        /// </summary>
        public string code  //自定义代码
        {
            get; set;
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
        /// 合约代码
        /// </summary>
        public string FContractNo
        {
            get;
            set;
        }
        
        /// <summary>
        /// 合约名称
        /// </summary>
        public string ContractFName
        {
            get;
            set;
        }
        /// <summary>
        /// FCommodityNo travels at position 4, between ContractFName and CommodityFName.
        /// </summary>
        public string FCommodityNo
        {
            get;
            set;
        }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string CommodityFName
        {
            get;
            set;
        }

        /// <summary>
        ///商品类型 
        /// </summary>
        public string FCommodityType
        {
            get;
            set;
        }

        /// <summary>
        /// 币种代码
        /// </summary>
        public string CommodityFCurrencyNo
        {
            get;
            set;
        }

        /// <summary>
        /// 币种名称
        /// </summary>
        public string CurrencyFName
        {
            get;
            set;
        }

        /// <summary>
        /// 商品合约乘数
        /// </summary>
        public decimal FProductDot
        {
            get;
            set;
        }

        /// <summary>
        /// 商品最小变动价位
        /// </summary>
        public decimal FUpperTick
        {
            get;
            set;
        }
        /// <summary>
        /// FName is position 11 and FPrice is position 12. FPrice is the only value written with a
        /// custom number format.
        /// </summary>
        public string FName
        {
            get;
            set;
        }
        public decimal FPrice
        {
            get;
            set;
        }

        /// <summary>
        /// 合约月份
        /// </summary>
        public string FTradeMonth
        {
            get;
            set;
        }

        /// <summary>
        /// 商品价格的小数位数
        /// </summary>
        public int FDotNum
        {
            get;
            set;
        }
        /// <summary>
        /// FLowerTick is an int at position 15 and the last field MyReadString requires. FUpperTick
        /// at position 10 is a decimal.
        /// </summary>
        public int FLowerTick
        {
            get;
            set;
        }

        /// <summary>
        /// 汇率计算精度
        /// </summary>
        public int FDotNum_Carry
        {
            get;
            set;
        }
        public decimal FUpperTick_Carry
        {
            get;
            set;
        }
        public string FFirstNoticeDay
        {
            get;
            set;
        }
        public decimal FFreezenPercent
        {
            get;
            set;
        }
        public decimal FFreezenMoney
        {
            get;
            set;
        }
        public decimal FFeeMoney
        {
            get;
            set;
        }
        public decimal FFeePercent
        {
            get;
            set;
        }
        public decimal FPriceStrike
        {
            get;
            set;
        }
        public decimal FProductDotStrike
        {
            get;
            set;
        }
        public decimal FUpperTickStrike
        {
            get;
            set;
        }
        public string FLastTradeDay
        {
            get;
            set;
        }
        public string FLastUpdateDay
        {
            get;
            set;
        }
        public decimal FCriticalPrice
        {
            get;
            set;
        }
        public decimal FCriticalMinChangedPrice
        {
            get;
            set;
        }
        /// <summary>
        /// 交易所代码2
        /// </summary>
        public string FExchange2
        {
            get
            ;set;
        }
        /// <summary>
        /// 看涨看跌期权类型 mini未返回，以后使用需要填写 0=看涨 1=看跌
        /// </summary>
        public string FOptionType
        {
            get;
            set;
        }
        /// <summary>
        /// 期权行权月份 mini未返回，以后使用需要填写
        /// </summary>
        public string FOptionMonth
        {
            get;
            set;
        }
        /// <summary>
        /// 期权行权价格 mini未返回，以后使用需要填写
        /// </summary>
        public string FOptionStrikePrice
        {
            get;
            set;
        }
        /// <summary>
        /// 标的物品种 mini未返回，以后使用需要填写
        /// </summary>
        public string FOptionCommodityNo
        {
            get;
            set;
        }
        /// <summary>
        /// 合约代码 mini未返回，以后使用需要填写
        /// </summary>
        public string FOptionContractNo
        {
            get;
            set;
        }
        /// <summary>
        /// 期权类型 mini未返回，以后使用需要填写 0=美式，1=欧式
        /// </summary>
        public string FOptionStyle
        {
            get;
            set;
        }
        /// <summary>
        /// 转换字符串
        /// </summary>
        /// <returns></returns>
        public override string MyToString()
        {
            // Builds a custom format that shows FDotNum decimal places. For FDotNum 0, or any
            // negative value, the loop does not run and "0" rounds FPrice to a whole number. For
            // FDotNum 2 the first pass gives "0.0" and the second gives "0.00", so 12.345 is
            // written as "12.35" (custom format strings round half away from zero).
            string tmpStr = "0";
             for (int i = 0; i < FDotNum; i++)
                {
                    if (i == 0)
                    {
                        tmpStr +=".0";
                    }
                    else
                    {
                        tmpStr += "0";
                    }
                }

            // Writes positions 0 to 36 in the same order as MyPropToString. Apart from FPrice,
            // decimals use their default ToString, so they keep whatever scale they hold. Null
            // strings become empty segments.
            string info = code + "@" + FExchangeNo + "@" + FContractNo + "@" + ContractFName + "@" + FCommodityNo
                + "@" + CommodityFName + "@" + FCommodityType + "@" + CommodityFCurrencyNo + "@" + CurrencyFName
                + "@" + FProductDot.ToString() + "@" + FUpperTick.ToString() + "@" + FName
                + "@" + FPrice.ToString(tmpStr) + "@" + FTradeMonth
                + "@" + FDotNum + "@" + FLowerTick + "@" + FDotNum_Carry + "@" + FUpperTick_Carry + "@" + FFirstNoticeDay
                + "@" + FFreezenPercent + "@" + FFreezenMoney + "@" + FFeeMoney + "@" + FFeePercent + "@" + FPriceStrike + "@" + FProductDotStrike
                + "@" + FUpperTickStrike + "@" + FLastTradeDay + "@" + FLastUpdateDay + "@" + FCriticalPrice + "@" + FCriticalMinChangedPrice
                + "@" + FExchange2 + "@" + FOptionType + "@" + FOptionMonth + "@" + FOptionStrikePrice + "@" + FOptionCommodityNo + "@" + FOptionContractNo + "@" + FOptionStyle;

            return info;
        }

        public override void MyReadString(string temp)
        {
            // Indices 0 to 15 are read unconditionally, so fewer than sixteen pieces throws. Each
            // later index n is read only when parms.Length is at least n+1. For example, a
            // 20-piece string fills up to FFreezenPercent and leaves FFreezenMoney and everything
            // after it unchanged.
            string[] parms = temp.Split("@".ToCharArray());
            code = parms[0];
            FExchangeNo = parms[1];
            FContractNo = parms[2];
            ContractFName = parms[3];
            FCommodityNo = parms[4];
            CommodityFName = parms[5];
            FCommodityType = parms[6];
            CommodityFCurrencyNo = parms[7];
            CurrencyFName = parms[8];
            FProductDot = CommonFunction.StringToDecimal(parms[9]);
            FUpperTick = CommonFunction.StringToDecimal(parms[10]);
            FName = parms[11];
            FPrice = CommonFunction.StringToDecimal(parms[12]);
            FTradeMonth = parms[13];

            // FDotNum must be set here, before position 33, because the strike price conversion
            // below rounds to it.
            FDotNum = CommonFunction.StringToInt(parms[14]);
            FLowerTick = CommonFunction.StringToInt(parms[15]);
            // These guards accept senders that stop after any position from 16 onward.
            if (parms.Length >= 17)
                FDotNum_Carry = CommonFunction.StringToInt(parms[16]);
            if (parms.Length >= 18)
                FUpperTick_Carry = CommonFunction.StringToDecimal(parms[17]);
            if (parms.Length >= 19)
                FFirstNoticeDay = parms[18];
            if (parms.Length >= 20)
                FFreezenPercent = CommonFunction.StringToDecimal(parms[19]);
            if (parms.Length >= 21)
                FFreezenMoney = CommonFunction.StringToDecimal(parms[20]);
            if (parms.Length >= 22)
                FFeeMoney = CommonFunction.StringToDecimal(parms[21]);
            if (parms.Length >= 23)
                FFeePercent = CommonFunction.StringToDecimal(parms[22]);
            if (parms.Length >= 24)
                FPriceStrike = CommonFunction.StringToDecimal(parms[23]);
            if (parms.Length >= 25)
                FProductDotStrike = CommonFunction.StringToDecimal(parms[24]);
            if (parms.Length >= 26)
                FUpperTickStrike = CommonFunction.StringToDecimal(parms[25]);
            if (parms.Length >= 27)
                FLastTradeDay = parms[26];
            if (parms.Length >= 28)
                FLastUpdateDay = parms[27];
            if (parms.Length >= 29)
                FCriticalPrice = CommonFunction.StringToDecimal(parms[28]);
            if (parms.Length >= 30)
                FCriticalMinChangedPrice = CommonFunction.StringToDecimal(parms[29]);
            if (parms.Length >= 31)
                FExchange2 = parms[30];
            if (parms.Length >= 32)
                FOptionType = parms[31];
            if (parms.Length >= 33)
                FOptionMonth = parms[32];
            // The strike price is parsed, rounded to FDotNum places with CommonFunction.ChinaRound
            // and stored back as text, so the text on this instance can differ from what was
            // received.
            if (parms.Length >= 34)
                FOptionStrikePrice = CommonFunction.ChinaRound(CommonFunction.PaseDecimal(parms[33]), FDotNum).ToString();
            if (parms.Length >= 35)
                FOptionCommodityNo = parms[34];
            if (parms.Length >= 36)
                FOptionContractNo = parms[35];
            if (parms.Length >= 37)
                FOptionStyle = parms[36];
        }

        /// <summary>
        /// 得到属性串
        /// </summary>
        /// <returns></returns>
        public static string MyPropToString()
        {
            // The 37 names in wire order, split across three literals. A new field goes at the
            // same index here, in MyToString and in a new length-guarded read.
            string info = "code@FExchangeNo@FContractNo@ContractFName@FCommodityNo@CommodityFName@FCommodityType@CommodityFCurrencyNo@CurrencyFName@FProductDot@FUpperTick@FName@FPrice@FTradeMonth" +
                      "@FDotNum@FLowerTick@FDotNum_Carry@FUpperTick_Carry@FFirstNoticeDay@FFreezenPercent@FFreezenMoney@FFeeMoney@FFeePercent@FPriceStrike@FProductDotStrike" +
                      "@FUpperTickStrike@FLastTradeDay@FLastUpdateDay@FCriticalPrice@FCriticalMinChangedPrice@FExchange2@FOptionType@FOptionMonth@FOptionStrikePrice@FOptionCommodityNo@FOptionContractNo@FOptionStyle";
            return info;
        }
    }
}
