/*
 * Result codes for an Office-to-XPS conversion: OK (0) is success and every other member names a
 * distinct failure reason.
 */
namespace CybeRa.common
{
    /// <summary>
    /// OfficeToXps转换结果代码
    /// </summary>
    public enum ConversionResult
    {
        OK = 0,
        InvalidFilePath = 1,
        ErrorUnableToInitializeOfficeApp = 2,
        ErrorUnableToOpenOfficeFile = 3,
        ErrorUnableToAccessOfficeInterop = 4,
        ErrorUnableToExportToXps = 5,
        UnexpectedError = 6
    }
}
