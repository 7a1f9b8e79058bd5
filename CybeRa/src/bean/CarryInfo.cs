namespace CybeRa.bean
{
    /// <summary>
    /// 商品调期数据(CarryListFile的一行)：品种代码、最小变动价位、品种类型、交易所代码、小数位数
    /// </summary>
    public class CarryInfo
    {
        //品种代码
        public string productCode { get; set; }

        //最小变动价位
        public string minPriceChange { get; set; }

        //品种类型
        public string productType { get; set; }

        //交易所代码
        public string jiaoyisuo_code { get; set; }

        //小数位数
        public int dotLength { get; set; }
    }
}
