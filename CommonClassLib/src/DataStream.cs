using System;

namespace CommonClassLib
{
    /// <summary>
    /// 登录窗口的数据流，现在只在登录窗口里创建
    /// </summary>
    public class DataStream
    {
    }
}
