/*
 * A fixed-size dialog with a marquee progress bar, a text label and a cancel button; its control
 * texts are loaded by class name after the layout is built.
 */
using System;
using System.Windows.Forms;

namespace ActivityLibraryComFunction
{
    /// <summary>
    /// 进度条窗口（GlobalValue.barForm）
    /// </summary>
    public partial class ProgressBarForm : Form
    {
        public ProgressBarForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the controls already exist when their texts are
            // assigned.
            Function.readFormControlText(this, this.GetType().Name);
        }

        private void btnProcessCancel_Click(object sender, EventArgs e)
        {
            // Cancel just closes the dialog.
            this.Close();
        }
    }
}
