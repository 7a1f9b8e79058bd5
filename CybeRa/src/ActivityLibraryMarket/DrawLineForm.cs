using System;
using System.Drawing;
using System.Windows.Forms;
using ActivityLibraryComFunction;

namespace ActivityLibraryMarket
{
    /// <summary>
    /// K线图的画线工具窗口。选画线类型、颜色、清除和关闭都通过fInfoEvent通知K线图，
    /// 参数格式为"命令@参数"：1画线类型，2颜色(ARGB整数)，3关闭(1976)，4清除。
    /// 画线类型：0取消画线，1线段，2射线，3水平线，4平行线，5矩形，6正弦线。
    /// </summary>
    public class DrawLineForm : Form
    {
        public const int CLOSE_FLAG = 1976;

        public event PicInfoEventHandler.PicFormInfoEventHandler fInfoEvent;

        private static readonly string[] DRAW_TYPE_NAMES = { "取消画线", "线段", "射线", "水平线", "平行线", "矩形", "正弦线" };

        private Button button_Color;

        public DrawLineForm()
        {
            this.Text = "画线工具";
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;

            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.FlowDirection = FlowDirection.TopDown;
            panel.Dock = DockStyle.Fill;
            panel.Padding = new Padding(4);
            for (int i = 0; i < DRAW_TYPE_NAMES.Length; i++)
            {
                Button button = new Button();
                button.Text = DRAW_TYPE_NAMES[i];
                button.Width = 100;
                button.Tag = i;
                button.Click += button_DrawType_Click;
                panel.Controls.Add(button);
            }
            button_Color = new Button();
            button_Color.Text = "颜色";
            button_Color.Width = 100;
            button_Color.BackColor = Color.Red;
            button_Color.Click += button_Color_Click;
            panel.Controls.Add(button_Color);
            Button button_Clear = new Button();
            button_Clear.Text = "清除画线";
            button_Clear.Width = 100;
            button_Clear.Click += (sender, e) => sendInfo("4@0");
            panel.Controls.Add(button_Clear);
            this.Controls.Add(panel);
            this.ClientSize = new Size(112, (DRAW_TYPE_NAMES.Length + 2) * 29 + 8);
            this.FormClosed += (sender, e) => sendInfo("3@" + CLOSE_FLAG);
        }

        private void button_DrawType_Click(object sender, EventArgs e)
        {
            sendInfo("1@" + ((Button)sender).Tag);
        }

        private void button_Color_Click(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = button_Color.BackColor;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    button_Color.BackColor = dialog.Color;
                    sendInfo("2@" + dialog.Color.ToArgb());
                }
            }
        }

        private void sendInfo(string info)
        {
            if (fInfoEvent != null)
            {
                fInfoEvent(this, new PicInfoEventHandler(info));
            }
        }
    }
}
