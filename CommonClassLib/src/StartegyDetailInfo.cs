/*
 * Defines two '@'-delimited message records: StartegyDetailInfo, which describes one leg of a
 * strategy together with its order and price settings, and TradeTimeInfo, a trading date with open
 * and close times. Each overrides NetParent's MyToString and MyReadString, and has a static
 * MyPropToString that lists the field names in wire order. The writer, the reader and the name
 * list must keep the same positions, because fields are matched only by index after a split on
 * '@'. In StartegyDetailInfo only the first eleven properties travel in the string. The rest hold
 * their values only in memory.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 策略详细信息类
    /// </summary>
    public class StartegyDetailInfo : NetParent
    {
        /// <summary>
        /// 策略品种
        /// </summary>
        public string StartegyCommodityNo
        {
            get;
            set;
        }
        /// <summary>
        /// 策略合约
        /// </summary>
        public string StartegyContractNo
        {
            get;
            set;
        }
        /// <summary>
        /// 系数
        /// </summary>
        public string Price
        {
            get;
            set;
        }
        /// <summary>
        /// 腿数
        /// </summary>
        public int LegNum
        {
            get;
            set;
        }
        /// <summary>
        /// 最后买入日期
        /// </summary>
        public string LastTradeDate
        {
            get;
            set;
        }
        /// <summary>
        /// SeqId is position 5 of the wire string and is read back through
        /// CommonFunction.StringToInt.
        /// </summary>
        public int SeqId
        {
            get;
            set;
        }
        /// <summary>
        /// 品种
        /// </summary>
        public string CommodityNo
        {
            get;
            set;
        }
        /// <summary>
        /// 合约
        /// </summary>
        public string ContractNo
        {
            get;
            set;
        }
        /// <summary>
        /// 方向
        /// </summary>
        public string Direct
        {
            get;
            set;
        }
        /// <summary>
        /// 手数
        /// </summary>
        public decimal Quantity
        {
            get;
            set;
        }
        /// <summary>
        /// 模板编号
        /// </summary>
        public string Model
        {
            get;
            set;
        }
        /// <summary>
        /// 报单方式
        /// </summary>
        public string orderMethod
        {
            get; set;
        }
        /// <summary>
        /// 价格系数参数
        /// </summary>
        public decimal priceParam = 1M;
        /// <summary>
        /// 偏离价格
        /// </summary>
        public decimal priceTolerance
        {
            get; set;
        }
        /// <summary>
        /// 放心量
        /// </summary>
        public int SuportQuantity
        {
            get; set;
        }
        /// <summary>
        /// 最小变动价位
        /// </summary>
        public int MinMove
        {
            get; set;
        }
        /// <summary>
        /// 挂单策略 0不挂单，1挂单
        /// </summary>
        public int TimerOrder
        {
            get; set;
        }
        /// <summary>
        /// 挂单点数
        /// </summary>
        public string TimerOrderBeyondNum
        {
            get; set;
        }
        /// <summary>
        /// 跟价防护点数 
        /// </summary>
        public int TimerOrderPrice
        {
            get; set;
        }
        /// <summary>
        /// 跟价点数
        /// </summary>
        public string TimerOrderPriceBeyondNum
        {
            get; set;
        }
        /// <summary>
        /// 跟价触发点数
        /// </summary>
        public string TimerOrderPriceTriggerNum
        {
            get; set;
        }
        /// <summary>
        /// 止损平仓策略
        /// </summary>
        public int ZhiSunOrder
        {
            get; set;
        }
        /// <summary>
        /// 止损平仓点数
        /// </summary>
        public string ZhiSunOrderBeyondNum
        {
            get; set;
        }
        /// <summary>
        /// 定时平仓策略
        /// </summary>
        public int TimerPingCang
        {
            get; set;
        }
        /// <summary>
        /// 定时平仓点数
        /// </summary>
        public string TimerPingCangBeyondNum
        {
            get; set;
        }
        /// <summary>
        /// 盘口深度[当前换月策略持仓手数]（不包含放心量）
        /// </summary>
        public int safeDeep
        {
            get; set;
        }

        /// <summary>
        /// 盘口范围（单位：MinMove）外的报单价格确定方式
        /// 0=固定加一跳（当前规则）
        /// 1=现价*（1 + 浮动百分比）
        /// 对于无盘口的情况，将使用外盘盘口参与计算
        /// </summary>
        public int mainRange
        {
            // mainRange, safeDeep and every setting from orderMethod onward, including priceParam,
            // which starts at 1, are left out of MyToString and MyReadString, so a round trip
            // keeps them only on the same instance.
            get; set;
        }


        /// <summary>
        /// Joins the eleven wire fields in fixed order, StartegyCommodityNo at index 0 through
        /// Model at index 10. Null strings become empty segments. A value that contains '@' adds an
        /// extra segment and shifts every later field on the reading side.
        /// </summary>
        public override string MyToString()
        {
            return StartegyCommodityNo + "@" + StartegyContractNo + "@" + Price + "@" + LegNum + "@" + LastTradeDate + "@" + SeqId + "@" + CommodityNo + "@" +
                ContractNo + "@" + Direct + "@" + Quantity + "@" + Model;
        }

        /// <summary>
        /// Assigns the pieces purely by index. Fewer than eleven pieces makes tmp[n] throw
        /// IndexOutOfRangeException partway through, and the properties already assigned keep their
        /// new values.
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] tmp = temp.Split('@');
            StartegyCommodityNo = tmp[0];
            StartegyContractNo = tmp[1];
            Price = tmp[2];
            LegNum = CommonFunction.StringToInt(tmp[3]);
            LastTradeDate = tmp[4];
            SeqId = CommonFunction.StringToInt(tmp[5]);
            CommodityNo = tmp[6];
            ContractNo = tmp[7];
            Direct = tmp[8];
            // Quantity is a decimal, but this position is read with the integer helper StringToInt
            // rather than StringToDecimal, so it goes through whatever that helper does with the
            // written decimal text.
            Quantity = CommonFunction.StringToInt(tmp[9]);
            Model = tmp[10];
        }

        /// <summary>
        /// Lists the names in the same eleven positions that MyToString writes and MyReadString
        /// reads. A field added to either method must be added here at the same index.
        /// </summary>
        public static string MyPropToString()
        {
            return "StartegyCommodityNo@StartegyContractNo@Price@LegNum@LastTradeDate@SeqId@CommodityNo@ContractNo@Direct@Quantity@Model";
        }
    }


    #region TradeTimeInfo 时间类
    /// <summary>
    /// 时间类
    /// </summary>
     public class TradeTimeInfo : NetParent
    {
        /// <summary>
        /// tradeDate, openTime and closeTime are kept as strings exactly as received. Nothing here
        /// parses or validates them.
        /// </summary>
        public string tradeDate
        {
            get;
            set;
        }
        public string openTime
        {
            get;
            set;
        }
        public string closeTime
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
            // Three fields, with tradeDate at 0, openTime at 1 and closeTime at 2. A null property
            // becomes an empty segment.
            return tradeDate + "@" + openTime + "@" + closeTime;
        }
        /// <summary>
        /// 读取时间串
        /// </summary>
        /// <param name="temp"></param>
        public override void MyReadString(string temp)
        {
            // Splitting on "@".ToCharArray() splits on the single '@' character, the same as
            // Split('@'). At least three pieces are needed, or parm[1] or parm[2] throws.
            string[] parm = temp.Split("@".ToCharArray());
            tradeDate = parm[0];
            openTime = parm[1];
            closeTime = parm[2];
        }
        /// <summary>
        /// 拼属性值串,属性间以@符号分隔
        /// </summary>
        /// <returns></returns>
        public static string MyPropToString()
        {
            // Its name order must match the index order used by MyToString and MyReadString.
            return "tradeDate@openTime@closeTime";
        }
    }
    #endregion
}
