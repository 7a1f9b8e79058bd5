/*
 * Shows a PDF inside the window through an AdobeReaderControl hosted by a Windows Forms host
 * element. A constructor stores the file name, and optionally a flag and a title. Window_Loaded
 * turns the name into a path, creates the control and attaches it to the host. Window_Closing
 * disposes the control and reports through DialogResult whether loading got that far.
 */
using System;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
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
    /// WPDFRead.xaml 的交互逻辑
    /// </summary>
    public partial class WPDFRead : System.Windows.Window
    {
        /// <summary>
        /// Set once the control was created and attached; it does not depend on the PDF itself
        /// showing correctly.
        /// </summary>
        private Boolean successFlag = false;
        private String fileName = "";

        /// <summary>
        /// Defaults to true, so the single-argument constructor treats its argument as a code, not
        /// as a path.
        /// </summary>
        private Boolean isContractFile = true;//文件名为合同代码

        private String title = "";

        private AdobeReaderControl pdfCtl = null;


        /// <summary>
        /// fileName is used as a code under the data folder, because isContractFile keeps its
        /// default.
        /// </summary>
        public WPDFRead(String fileName)
        {
            InitializeComponent();
            this.fileName = fileName;
        }

        public WPDFRead(String fileName, Boolean isContractFile)
        {
            InitializeComponent();
            this.fileName = fileName;
            this.isContractFile = isContractFile;
        }

        //设置窗口只能拉伸 不能拖动放大
        public void setCanResize(Boolean canResizeFlag)
        {
            // A false argument leaves ResizeMode unchanged.
            if (canResizeFlag)
            {
                this.ResizeMode = System.Windows.ResizeMode.CanResize;
            }
        }


        //更改现有大小
        public void setNewSize(double width, double height)
        {
            // Invalid sizes make WPF throw; that is swallowed and the size stays as it was.
            try
            {
                this.Width = width;
                this.Height = height;
            }
            catch (Exception)
            { }
        }

        public WPDFRead(String fileName, Boolean isContractFile, String title)
        {
            InitializeComponent();
            this.fileName = fileName;
            this.isContractFile = isContractFile;
            this.title = title;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The control is released before the result is set, so the hosted reader does not
                // outlive the window.
                if (pdfCtl != null)
                {
                    pdfCtl.Dispose();
                    pdfCtl = null;
                }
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
                // A failure while closing reports false, but only when the window has loaded.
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
                String pdfPath = "";
                // In the code case, directory d and code A01 give d\data\CommodityInfo\A01.PDF;
                // otherwise fileName must already be a full path.
                if (isContractFile == true)
                {
                    pdfPath = CommonFunction.CommonFunction.getCurrentDir() + "\\data\\CommodityInfo\\" + fileName + ".PDF";
                }
                else
                {
                    pdfPath = fileName;
                }
                if (!Utils.isNull(title)) 
                {
                    this.Title = title;
                }
                // Any exception from creating or hosting the control skips successFlag and closes
                // the window through the catch below.
                pdfCtl = new AdobeReaderControl(pdfPath);
                winFormHost.Child = pdfCtl;
                successFlag = true;
            }
            catch (System.Exception ex)
            {
                int a = 0;
                a = ex.GetHashCode();
                Close();
            }
        }
    }
}
