/*
 * Holds one minute of intraday data: the time, the latest price, traded and held volume, the
 * previous close and an earlier price, along with screen Y positions for the price and volume. The
 * price-axis setters (max, min, height) recompute the Y of the latest and earlier price through
 * CalPriceY when their value changes. The volume setters do the same for the traded volume through
 * CalVolY. priceTop and tradeVolTop are plain fields read inside those calculations, so they need
 * to be set before the axis setters. Assigning a price or a volume does not update its Y by
 * itself.
 */
namespace WpfPicture.Minute
{
    /// <summary>
    /// 分时显示数据
    /// </summary>
    public class MinuteData
    {
        private double priceMaxValue; //价格最大值
        private double priceMinValue; //价格最小值
        private double priceScreenHeight; //显示屏高度
        /// <summary>
        /// CalPriceY reads this on each call; changing it alone triggers no recomputation.
        /// </summary>
        public double priceTop; //Y顶点值

        private double tradeVolMax; //交易量最大值
        private double tradeVolScreenHeight; //显示屏高度
        public double tradeVolTop; //Y顶点值

        public string tradeDay; //交易日期
        private string dateTimeText;
        public string dateTime //该成交对应的小时分钟 09:30
        {
            get { return dateTimeText; }
            set { dateTimeText = value; }
        }

        private double newPriceValue;
        /// <summary>
        /// Assigning a new price leaves newPriceY as it was, until an axis setter or the caller
        /// recomputes it.
        /// </summary>
        public double newPrice //最新价
        {
            get { return newPriceValue; }
            set { newPriceValue = value; }
        }
        private double newPriceYValue;
        public double newPriceY //最新价Y坐标
        {
            get { return newPriceYValue; }
            set { newPriceYValue = value; }
        }

        private double tradeVolValue;
        public double tradeVol //该分钟内成交量
        {
            get { return tradeVolValue; }
            set { tradeVolValue = value; }
        }
        private double tradeVolYValue;
        public double tradeVolY //该分钟内成交量Y坐标
        {
            get { return tradeVolYValue; }
            set { tradeVolYValue = value; }
        }

        private double holdVolValue;
        public double holdVol //持仓量
        {
            get { return holdVolValue; }
            set { holdVolValue = value; }
        }

        private double yesDayPriceValue;
        public double yesDayPrice //昨收价
        {
            get { return yesDayPriceValue; }
            set { yesDayPriceValue = value; }
        }

        private int dayNumValue;
        public int dayNum //现在日期是第几天
        {
            get { return dayNumValue; }
            set { dayNumValue = value; }
        }

        private double perPriceValue;
        public double perPrice //五日前的价格
        {
            get { return perPriceValue; }
            set { perPriceValue = value; }
        }
        private double perPriceYValue;
        public double perPriceY //五日前的价格在Y轴的值
        {
            get { return perPriceYValue; }
            set { perPriceYValue = value; }
        }

        /// <summary>
        /// 设置坐标系价格最大值
        /// 同时会影响最新价在Y轴的值
        /// </summary>
        public double PriceMaxValue
        {
            set
            {
                // The Ys are recomputed only on a real change, so setting the same max again after
                // changing newPrice does not refresh newPriceY.
                if (priceMaxValue != value)
                {
                    priceMaxValue = value;
                    //根据priceMaxValue计算newPriceY的值
                    newPriceY = CalPriceY(newPrice);

                    //计算五日前价格的Y轴值
                    perPriceY = CalPriceY(perPrice);
                }
            }
        }

        /// <summary>
        /// 设置坐标系价格最小值
        /// 同时会影响最新价在Y轴的值
        /// </summary>
        public double PriceMinValue
        {
            set
            {
                if (priceMinValue != value)
                {
                    priceMinValue = value;
                    //根据priceMinValue计算newPriceY的值
                    newPriceY = CalPriceY(newPrice);

                    //计算五日前价格的Y轴值
                    perPriceY = CalPriceY(perPrice);
                }
            }
        }

        /// <summary>
        /// 显示坐标系高度,与前面两个属性一起可以推算出缩放值
        /// 同时会影响最新价在Y轴的值
        /// </summary>
        public double PriceScreenHeight
        {
            set
            {
                if (priceScreenHeight != value)
                {
                    priceScreenHeight = value;
                    //根据priceScreenHeight计算newPriceY的值
                    newPriceY = CalPriceY(newPrice);

                    //计算五日前价格的Y轴值
                    perPriceY = CalPriceY(perPrice);
                }
            }
        }

        /// <summary>
        /// 设置最大交易量
        /// 同时会影响该成交在Y轴的值
        /// </summary>
        public double TradeVolMax
        {
            set
            {
                // Only tradeVolY follows the volume axis; the price Ys stay untouched.
                if (tradeVolMax != value)
                {
                    tradeVolMax = value;
                    //根据tradeVolMax计算tradeVolY的值
                    tradeVolY = CalVolY(tradeVol);
                }
            }
        }
        /// <summary>
        /// Unlike the other axis setters, this one also has a getter.
        /// </summary>
        public double TradeVolScreenHeight
        {
            get { return tradeVolScreenHeight; }
            set
            {
                if (tradeVolScreenHeight != value)
                {
                    tradeVolScreenHeight = value;
                    //根据tradeVolScreenHeight计算tradeVolY的值
                    tradeVolY = CalVolY(tradeVol);
                }
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public MinuteData()
        {
        }
        /// <summary>
        /// 根据y轴的值和比例尺计算在坐标系中的值
        /// 主要是价格Y轴
        /// </summary>
        /// <param name="yValue"></param>
        /// <returns></returns>
        public double CalPriceY(double yValue)
        {
            // A zero height returns 0 before any division happens.
            if (priceScreenHeight == 0) return 0;
            //需要根据传入的price 计算出该点相应的Y轴值
            //因为价格是最外边的刻度,所以画图前需要将priceTop值设置好
            double scale = priceScreenHeight / (priceMaxValue - priceMinValue);
            // Example: height 100, max 12 and min 10 give scale 50, so price 11 maps to (12-11)*50
            // + priceTop = 50 + priceTop. The max lands on priceTop and the min on priceTop +
            // height.
            yValue = (priceMaxValue - yValue) * scale + priceTop;
            return yValue;
        }
        public double CalVolY(double yValue)
        {
            // A zero height returns 0 before dividing by tradeVolMax.
            if (tradeVolScreenHeight == 0) return 0;
            //需要根据传入的tradeVol 计算出该点相应的Y轴值
            //画图前需要将tradeVolTop值设置好
            double scale = tradeVolScreenHeight / tradeVolMax;
            // Zero volume sits at the bottom. Height 60 and max 300 give scale 0.2, so volume 150
            // maps to 30 + tradeVolTop, 0 maps to tradeVolTop + 60, and the max maps to
            // tradeVolTop.
            yValue = (tradeVolMax - yValue) * scale + tradeVolTop;
            return yValue;
        }
    }
}
