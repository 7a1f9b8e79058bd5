namespace ActivityLibraryMarket
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	
	public partial class MarketPicForm : global::System.Windows.Forms.Form, ActivityLibraryComFunction.IfForm
	{
		private System.ComponentModel.IContainer components = null;

		[global::System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[global::System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarketPicForm));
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
			this.panPic.TabIndex = 1;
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
			// MarketPicForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 284);
			this.Controls.Add(this.panColor);
			this.KeyPreview = true;
			this.Name = "MarketPicForm";
			this.Text = "MarketPicForm";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MarketPicForm_FormClosed);
			this.SizeChanged += new System.EventHandler(this.MarketPicForm_SizeChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MarketPicForm_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MarketPicForm_MouseDown);
			this.panColor.ResumeLayout(false);
			this.panPic.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel panColor;
		private System.Windows.Forms.Panel panPic;
		private System.Windows.Forms.Label lblWait;
	    private System.Windows.Forms.Integration.ElementHost elementHost1;
	}
}
