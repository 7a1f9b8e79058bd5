using System;

namespace CommonClassLib
{
    /// <summary>
    /// 夏令时信息（消息服务器的 DST_INFO），存放在 GlobalValue.lstDstInfo
    /// </summary>
    public class DstInfo
    {
    }
}
