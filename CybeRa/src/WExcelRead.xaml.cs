/*
 * Shows an XPS rendering of a spreadsheet in a DocumentViewer, read-only. The caller passes a file
 * name, and optionally a title, through a constructor, and may adjust size or resizing before the
 * window is shown. Window_Loaded derives the .xps path from that name, opens it and binds its page
 * sequence to the viewer. Window_Closing releases the open document, forces two garbage-collection
 * rounds and reports through DialogResult whether a document was loaded.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Media.Effects;
using CybeRa.common;
using System.Runtime.InteropServices;//DllImport
using System.Xml.Serialization;//写入XML文件需引用
using System.Xml;
using CybeRa;
using CommonFunction;
using System.Windows.Ink;

namespace CybeRa
{
    /// <summary>
    /// WExcelRead.xaml 的交互逻辑
    /// </summary>
    public partial class WExcelRead : System.Windows.Window
    {
        /// <summary>
        /// Becomes true only after the XPS file was found and bound to the viewer; Window_Closing
        /// turns it into DialogResult, so a missing .xps file yields false.
        /// </summary>
        private Boolean successFlag = false;
        private String fileName = "";

        private Boolean isContractFile = true;//文件名为合同代码

        /// <summary>
        /// Left empty by the first two constructors, which keeps whatever title the window already
        /// has.
        /// </summary>
        private String title = "";

        private AdobeReaderControl pdfCtl = null;

        /// <summary>
        /// Held in a field so the package stays open while the viewer reads pages from it;
        /// Window_Closing closes it.
        /// </summary>
        private System.Windows.Xps.Packaging.XpsDocument xpsDoc = null;

        /// <summary>
        /// Opens the XPS rendering of fileName, under the given title when there is one. The
        /// isContractFile argument is stored, but this window's loading code never reads it.
        /// </summary>
        public WExcelRead(String fileName)
        {
            InitializeComponent();
            this.fileName = fileName;
        }

        public WExcelRead(String fileName, Boolean isContractFile)
        {
            InitializeComponent();
            this.fileName = fileName;
            this.isContractFile = isContractFile;
        }

        //设置窗口只能拉伸 不能拖动放大
        public void setCanResize(Boolean canResizeFlag)
        {
            // A false argument changes nothing, so the window keeps its current ResizeMode.
            if (canResizeFlag)
            {
                this.ResizeMode = System.Windows.ResizeMode.CanResize;
            }
        }

        
        //更改现有大小
        public void setNewSize(double width, double height)
        {
            // WPF throws on an invalid size such as a negative width; the exception is swallowed
            // and the previous size remains. Call this before the window loads, because
            // Window_Loaded copies the size to the viewer only once.
            try
            {
                this.Width = width;
                this.Height = height;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// The only overload that sets title, which Window_Loaded applies when it is not null or
        /// empty.
        /// </summary>
        public WExcelRead(String fileName, Boolean isContractFile, String title)
        {
            InitializeComponent();
            this.fileName = fileName;
            this.isContractFile = isContractFile;
            this.title = title;
        }


        /// <summary>
        /// Runs both for a user close and for the Close() call made when loading fails.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (pdfCtl != null)
                {
                    pdfCtl.Dispose();
                    pdfCtl = null;
                }
                // Closing the package here releases the file it was opened from.
                if (xpsDoc != null)
                {
                    xpsDoc.Close();
                    xpsDoc = null;
                }
                // Two collect-and-wait rounds, so objects whose finalizers ran in the first round
                // can be reclaimed in the second.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                if (successFlag == true)
                {
                    this.DialogResult = true;
                }
                else
                {
                    this.DialogResult = false;
                }
            }
            catch (System.Exception ex) 
            {
                int i = 0;
                i = ex.GetHashCode();
                // On a failure while closing, the result is reported as false, but only once the
                // window has loaded.
                if (this.IsLoaded)
                {
                    this.DialogResult = false;
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The viewer takes the window size as it is at load time, so sizes set through
                // setNewSize before showing carry over.
                documentViewer1.Width = this.Width;
                documentViewer1.Height = this.Height;
                if (!Utils.isNull(title))
                {
                    this.Title = title;
                }
                // Every ".xls" is removed and ".xps" appended: C:\r\a.xls becomes C:\r\a.xps, and
                // a name without ".xls", such as report, becomes report.xps.
                String xpsfile = fileName.Replace(".xls", "") + ".xps";
                // When the file is absent nothing is shown and successFlag stays false, without
                // any message.
                if (System.IO.File.Exists(xpsfile))
                {
                    xpsDoc = new System.Windows.Xps.Packaging.XpsDocument(xpsfile, FileAccess.Read);
                    System.Windows.Documents.FixedDocumentSequence docSeq1 = xpsDoc.GetFixedDocumentSequence();
                    documentViewer1.Document = docSeq1;
                    successFlag = true;
                }
            }
            catch (Exception ex)
            {
                int a = 0;
                a = ex.GetHashCode();
                // Any error while opening or parsing the XPS closes the window at once, which
                // leads through Window_Closing to a false result.
                Close();
            }
            finally
            {
                // Runs whether or not loading succeeded, releasing temporary objects left by
                // parsing the document.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }
}
