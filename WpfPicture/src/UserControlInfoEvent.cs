using System;
using System.Windows.Controls;

namespace WpfPicture
{
	/// <summary>
	/// 图形控件通知宿主窗口的事件。EventArg为事件代码：1 关闭，3、4 窗口按钮，5 回车，6 ESC，15 选中；
	/// 含'@'的为按键，'@'后为按键内容
	/// </summary>
	public class UserControlInfoEvent : EventArgs
	{
		public delegate void UserControlInfoHandler(UserControl sender, UserControlInfoEvent e);

		public string EventArg;

		public UserControlInfoEvent(string eventArg)
		{
			EventArg = eventArg;
		}
	}
}
