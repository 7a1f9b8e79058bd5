namespace ActivityLibraryComFunction
{
    /// <summary>
    /// 日志接口（异常日志 GlobalValue.exceptionLog 的类型）
    /// </summary>
    public interface InLogger
    {
        /// <summary>
        /// 设置日志级别
        /// </summary>
        void SetSelfLeve(int leve);

        /// <summary>
        /// 写一行日志，级别小于日志级别时才写
        /// </summary>
        void log(int logLevel, string logContent);
    }
}
