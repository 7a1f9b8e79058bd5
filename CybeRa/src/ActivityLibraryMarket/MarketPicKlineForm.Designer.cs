using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ActivityLibraryMarket
{
    partial class MarketPicKlineForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarketPicKlineForm));
            this.lblWait = new System.Windows.Forms.Label();
            this.panColor = new System.Windows.Forms.Panel();
            this.panPic = new System.Windows.Forms.Panel();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.panColor.SuspendLayout();
            this.panPic.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblWait
            // 
            this.lblWait.BackColor = System.Drawing.Color.Transparent;
            this.lblWait.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWait.Image = ((System.Drawing.Image)(resources.GetObject("lblWait.Image")));
            this.lblWait.Location = new System.Drawing.Point(0, 0);
            this.lblWait.Name = "lblWait";
            this.lblWait.Size = new System.Drawing.Size(312, 258);
            this.lblWait.TabIndex = 0;
            // 
            // panColor
            // 
            this.panColor.BackColor = System.Drawing.Color.Red;
            this.panColor.Controls.Add(this.panPic);
            this.panColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panColor.Location = new System.Drawing.Point(0, 0);
            this.panColor.Name = "panColor";
            this.panColor.Padding = new System.Windows.Forms.Padding(2);
            this.panColor.Size = new System.Drawing.Size(316, 262);
            this.panColor.TabIndex = 1;
            // 
            // panPic
            // 
            this.panPic.BackColor = System.Drawing.SystemColors.Control;
            this.panPic.Controls.Add(this.lblWait);
            this.panPic.Controls.Add(this.elementHost1);
            this.panPic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panPic.Location = new System.Drawing.Point(2, 2);
            this.panPic.Name = "panPic";
            this.panPic.Size = new System.Drawing.Size(312, 258);
            this.panPic.TabIndex = 1;
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(312, 258);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Visible = false;
            this.elementHost1.Child = null;
            // 
            // MarketPicKlineForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(316, 262);
            this.Controls.Add(this.panColor);
            this.KeyPreview = true;
            this.Name = "MarketPicKlineForm";
            this.Text = "MarketPicKlineForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MarketPicKlineForm_FormClosed);
            this.SizeChanged += new System.EventHandler(this.MarketPicKlineForm_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MarketPicKlineForm_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MarketPicKlineForm_MouseDown);
            this.panColor.ResumeLayout(false);
            this.panPic.ResumeLayout(false);
            this.ResumeLayout(false);

        }

       

        #endregion

        private Label lblWait;

        private System.Windows.Forms.Panel panColor;
        private System.Windows.Forms.Panel panPic;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
    }
}
