using System;

namespace CommonClassLib
{
    /// <summary>
    /// 主力合约，按品种存放在 GlobalValue.lstMainContract
    /// </summary>
    public class MainContract
    {
    }
}
