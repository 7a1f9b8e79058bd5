/*
 * Exports a spreadsheet to an XPS file by driving Excel through COM interop. ConvertToXps checks
 * that the source exists and hands off to ConvertFromExcel, which starts Excel, opens and exports
 * the workbook, then closes it and quits Excel in a finally block. Each outcome is reported as an
 * OfficeToXpsConversionResult code rather than a thrown exception.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Office.Interop.Excel;
namespace CybeRa.common
{
    public class OfficeToXps
    {

        /// <summary>
        /// 打印office办公文档为xps文档
        /// </summary>
        /// <param name="sourceFilePath">必填项，源文件路径</param>
        /// <param name="resultFilePath">必填项，ref，生成文件完整路径</param>
        /// <returns>生成文档XPS/PDF，包含多个生成结果，可包含具体路径及错误内容</returns>
        public static OfficeToXpsConversionResult ConvertToXps(string sourceFilePath, ref string resultFilePath)
        {
            OfficeToXpsConversionResult result = new OfficeToXpsConversionResult(ConversionResult.UnexpectedError);
            if (!File.Exists(sourceFilePath))
            {
                result.Result = ConversionResult.InvalidFilePath;
                result.ResultText = sourceFilePath;
                return result;
            }
            else
            {
               // Any existing file takes the Excel path whatever its extension; a file Excel
               // cannot read surfaces as ErrorUnableToOpenOfficeFile.
               return ConvertFromExcel(sourceFilePath, ref  resultFilePath);
            }
        }

       
        private static OfficeToXpsConversionResult ConvertFromExcel(string sourceFilePath, ref string resultFilePath)
        {
            string source = sourceFilePath;
            string target = resultFilePath;
            try
            {
                XlFixedFormatType fileType = XlFixedFormatType.xlTypeXPS;
                XlFixedFormatQuality fileQuality = XlFixedFormatQuality.xlQualityStandard;
                bool includeDocProps = true;
                bool ignorePrintAreas = true;
                bool openAfterPublis = false;

                Microsoft.Office.Interop.Excel.Application appExcel = null;
                Workbook workbook = null;
                

                try
                {
                    // Creates the COM object registered under this CLSID and casts it to the Excel
                    // Application interface; a failure here returns before the cleanup finally
                    // below is entered, so nothing is closed or quit.
                    appExcel = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                }
                catch (Exception ex)
                {
                    return new OfficeToXpsConversionResult(ConversionResult.ErrorUnableToInitializeOfficeApp, "Excel", ex);
                }

                try
                {

                    try
                    {
                        // The Type.Missing arguments leave every optional Open parameter at its
                        // default; returning from this catch still runs the finally below, which
                        // quits Excel.
                        workbook = appExcel.Workbooks.Open(source, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    }
                    catch (Exception ex)
                    {
                        return new OfficeToXpsConversionResult(ConversionResult.ErrorUnableToOpenOfficeFile, ex.Message,ex);
                    }

                    if (workbook != null)
                    {
                        // Exports as XPS at standard quality, with document properties, ignoring
                        // any print areas and without opening the file afterwards.
                        try
                        {
                            ((_Workbook)workbook).ExportAsFixedFormat(fileType, target,(object)fileQuality,(object) includeDocProps,(object) ignorePrintAreas, Type.Missing, Type.Missing, (object)openAfterPublis, Type.Missing);
                        }
                        catch (Exception ex)
                        {
                            return new OfficeToXpsConversionResult(ConversionResult.ErrorUnableToExportToXps, "Excel", ex);
                        }
                    }
                    else
                    {
                        return new OfficeToXpsConversionResult(ConversionResult.ErrorUnableToOpenOfficeFile);
                    }
                    
                }
                finally
                {
                   
                        // Closes without saving so the source workbook is left unchanged, and the
                        // reference is cleared even if Close throws.
                        if (workbook != null)
                        {
                            try
                            {
                                ((_Workbook)workbook).Close(false, Type.Missing, Type.Missing);
                            }
                            finally
                            {
                                workbook = null;
                            }
                        }

                        // The generation is read while the Excel reference is still set, so the
                        // collection below covers the generation holding that wrapper.
                        int generation = 0;
                        
                        generation = System.GC.GetGeneration(appExcel);
                        if (appExcel != null)
                        {
                            try
                            {
                                appExcel.Quit();
                            }
                            finally
                            {
                                appExcel = null;
                            }

                        }

                    // Runs after both references are nulled so their wrappers are unreachable; an
                    // exception from any cleanup step falls to the outer catch and becomes
                    // ErrorUnableToAccessOfficeInterop.
                    System.GC.Collect(generation);
                    }
            }
            catch (Exception ex)
            {
                return new OfficeToXpsConversionResult(ConversionResult.ErrorUnableToAccessOfficeInterop, "Excel", ex);
            }

            // Reached only on success; the caller's ref path receives the same target it passed
            // in.
            resultFilePath = target;
            return new OfficeToXpsConversionResult(ConversionResult.OK, target);
        }
    }
}
