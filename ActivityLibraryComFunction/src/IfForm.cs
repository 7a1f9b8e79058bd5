/*
 * Contract for chart windows that receive InfoClass messages through SetInInfo.
 */
using System;

namespace ActivityLibraryComFunction
{
    /// <summary>
    /// 图形窗口(K线、Tick、分时)的接口：主窗口通过SetInInfo向窗口发消息
    /// </summary>
    public interface IfForm
    {
        void SetInInfo(InfoClass info);
    }
}
