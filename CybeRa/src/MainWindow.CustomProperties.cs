using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using CommonClassLib;
using CybeRa.bean;

namespace CybeRa
{
	/// <summary>
	/// 主窗体类.
	/// </summary>
	public partial class MainWindow : Window
	{
		#region ========自定义属性==========
		#endregion
	}
}
