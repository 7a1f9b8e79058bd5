/*
 * Holds one strategy entry's settings and price snapshot with no logic of its own: quote and order
 * values are strings, while quantity, tolerance and the timer-related settings are numeric.
 */
namespace CybeRa.bean
{
    public class StrategyDetailDef
    {

        public string indexNo { get; set; }
        public string code { get; set; }
        public string codeName { get; set; }
        public string codeHandler { get; set; }
        public string SaleBuy { get; set; }
        public string orderType { get; set; }
        public string orderIf { get; set; }
        public string otherMedth { get; set; }
        /// <summary>
        /// Prices and volumes are kept as text, so they must be parsed before arithmetic; nothing
        /// here checks that they are numeric or non-empty.
        /// </summary>
        public string newPrice { get; set; }
        public string newNum { get; set; }
        public string buyPrice { get; set; }
        public string salePrice { get; set; }
        public string buyNum { get; set; }
        public string saleNum { get; set; }
        public string yClosePrice { get; set; }
        public string openPrice { get; set; }
        public string closePrice { get; set; }
        public decimal quantity { get; set; }
        public string fKeyId { get; set; }
        public string strategyNo { get; set; }
        public string orderMethod { get; set; }
        public decimal priceTolerance { get; set; }
        /// <summary>
        /// Unassigned int and decimal properties read as 0.
        /// </summary>
        public int SuportQuantity { get; set; }
        public int MinMove { get; set; }
        public int TimerOrder { get; set; }
        public int TimerOrderPrice { get; set; }
        public int ZhiSunOrder { get; set; }
        public int TimerPingCang { get; set; }

        /// <summary>
        /// 单位缓冲数
        /// </summary>
        public decimal priceParam = 1;

        /// <summary>
        /// These are public fields rather than properties, initialised to empty strings so they are
        /// not null unless null is assigned later.
        /// </summary>
        public string TimerOrderBeyondNum = "";
        public string TimerOrderPriceBeyondNum = "";
        public string TimerOrderPriceTriggerNum = "";
        public string ZhiSunOrderBeyondNum = "";
        public string TimerPingCangBeyondNum = "";

        public int safeDeep { get; set; }

        public int mainRange { get; set; }
    }


}
