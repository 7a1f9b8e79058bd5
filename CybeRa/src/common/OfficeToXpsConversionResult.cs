/*
 * Holds the outcome of an Office-to-XPS conversion: a ConversionResult code, a text and an
 * optional exception; the shorter constructors chain to the three-argument one.
 */
using System;

namespace CybeRa.common
{
    /// <summary>
    /// OfficeToXps转换结果：结果代码、结果文字(成功时为生成文件路径，失败时为错误内容)及异常
    /// </summary>
    public class OfficeToXpsConversionResult
    {
        public ConversionResult Result { get; set; }

        public string ResultText { get; set; }

        public Exception ResultError { get; set; }

        /// <summary>
        /// The text defaults to an empty string and the exception to null.
        /// </summary>
        public OfficeToXpsConversionResult(ConversionResult result)
            : this(result, string.Empty, null)
        {
        }

        public OfficeToXpsConversionResult(ConversionResult result, string resultText)
            : this(result, resultText, null)
        {
        }

        public OfficeToXpsConversionResult(ConversionResult result, string resultText, Exception exception)
        {
            Result = result;
            ResultText = resultText;
            ResultError = exception;
        }
    }
}
