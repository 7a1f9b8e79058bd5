using System;

namespace CommonClassLib
{
    /// <summary>
    /// 日志级别：数值越小越重要。WriteLog 只写级别小于配置级别的行，
    /// 配置级别为 0 时什么都不写。
    /// </summary>
    public class LogLevel
    {
        /// <summary>
        /// 系统错误
        /// </summary>
        public const int SYSTEMERROR = 1;
        /// <summary>
        /// 重要信息
        /// </summary>
        public const int IMPORTANT = 2;
        /// <summary>
        /// 一般信息
        /// </summary>
        public const int INFO = 3;
    }
}
