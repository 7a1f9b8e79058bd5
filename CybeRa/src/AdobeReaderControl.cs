using System;
using System.Windows.Forms;

namespace CybeRa
{
    /// <summary>
    /// 显示PDF文件的WinForms控件(WPDFRead、WExcelRead用WindowsFormsHost承载)，
    /// 内含Acrobat阅读器控件，控件创建后(Load)打开指定文件。
    /// </summary>
    public class AdobeReaderControl : UserControl
    {
        private AxAcroPDFLib.AxAcroPDF axAcroPDF;

        private string fileName;

        public AdobeReaderControl(string fileName)
        {
            axAcroPDF = new AxAcroPDFLib.AxAcroPDF();
            axAcroPDF.Dock = DockStyle.Fill;
            this.Controls.Add(axAcroPDF);
            this.Dock = DockStyle.Fill;
            this.fileName = fileName;
        }

        //Acrobat控件创建之前不能打开文件
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            axAcroPDF.LoadFile(fileName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && axAcroPDF != null)
            {
                axAcroPDF.Dispose();
                axAcroPDF = null;
            }
            base.Dispose(disposing);
        }
    }
}
