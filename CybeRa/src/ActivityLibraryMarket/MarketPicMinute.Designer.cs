namespace ActivityLibraryMarket
{
    partial class MarketPicMinute
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarketPicMinute));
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
            this.lblWait.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWait.Image = ((System.Drawing.Image)(resources.GetObject("lblWait.Image")));
            this.lblWait.Location = new System.Drawing.Point(0, 0);
            this.lblWait.Name = "lblWait";
            this.lblWait.Size = new System.Drawing.Size(280, 280);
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
            this.panColor.Size = new System.Drawing.Size(284, 284);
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
            this.panPic.Size = new System.Drawing.Size(280, 280);
            this.panPic.TabIndex = 0;
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(280, 280);
            this.elementHost1.TabIndex = 1;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // MarketPicMinute
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 284);
            this.Controls.Add(this.panColor);
            this.KeyPreview = true;
            this.Name = "MarketPicMinute";
            this.Text = "MarketPicMinute";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MarketPicMinute_FormClosed);
            this.SizeChanged += new System.EventHandler(this.MarketPicMinute_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MarketPicMinute_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MarketPicMinute_MouseDown);
            this.panColor.ResumeLayout(false);
            this.panPic.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblWait;
        private System.Windows.Forms.Panel panColor;
        private System.Windows.Forms.Panel panPic;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
    }
}
