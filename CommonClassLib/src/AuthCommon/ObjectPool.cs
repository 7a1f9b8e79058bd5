using System;

namespace AuthCommon
{
    /// <summary>
    /// 对象池（网关的回调池），现在只在 GateWatch 里声明
    /// </summary>
    public class ObjectPool<T>
    {
    }
}
