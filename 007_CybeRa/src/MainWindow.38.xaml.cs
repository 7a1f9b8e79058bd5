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
		/// <summary>
		/// Every handler in the roll processing writes its errors to this log before deciding
		/// whether to disconnect.
		/// </summary>
		public WriteLog exceptionMsgLog;

		/// <summary>
		/// Both lists are read and changed by the roll handlers, which lock holdDetailList when
		/// removing from it.
		/// </summary>
		public List<HoldDetailResponseInfo> holdDetailList = new List<HoldDetailResponseInfo>();
		public List<ChiCangInfo> chicangTotalList = new List<ChiCangInfo>();
		public ObservableCollection<HeYueInfo> heyueList = new ObservableCollection<HeYueInfo>();

		public Brush other_brush_font_data;
		public Brush other_brush_back_data;
		public Brush other_brush_font_header;
		public Brush other_brush_back_header;

		#region ========自定义属性==========
		/// <summary>
		/// This is the one member named chicangTotalInfo; method parameters with the same name hide
		/// it.
		/// </summary>
		public StatusInfo chicangTotalInfo { get; set; }
		//持仓官理_数据.
		public ObservableCollection<ChiCangInfo> ChiCangDataList { get; set; }
		/// <summary>
		/// Bound to the UI and changed through the Dispatcher, which also locks it there.
		/// </summary>
		public ObservableCollection<ChiCangDetailInfo> ChiCangDetailDataList { get; set; }
		#endregion
	}
}
