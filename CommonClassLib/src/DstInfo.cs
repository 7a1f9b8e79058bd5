using System;

namespace CommonClassLib
{
    /// <summary>
    /// 夏令时信息（消息服务器的 DST_INFO），存放在 GlobalValue.lstDstInfo：
    /// 交易所一年的夏令时开始日期和冬令时开始日期，字段同 ExchangeSummerWinter
    /// </summary>
    public class DstInfo : ExchangeSummerWinter
    {
    }
}
