/*
 * Takes text commands that another process sends to this window as WM_COPYDATA messages and passes
 * each one to the owning MainWindow by its prefix. OnSourceInitialized resolves the owner and,
 * once the native handle exists, adds a hook so every window message goes through WindowProc. The
 * hook reads the text from lParam in one of two struct layouts, chosen by wParam. The file also
 * defines a colour model: three row brushes raise PropertyChanged when set, and five cell font
 * brushes are dependency properties.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.ComponentModel;
using CybeRa.common;
using CommonClassLib;
using Microsoft.Win32;
using System.Windows.Threading;
using ClassLibraryGlobalValue;
using System.Net.Sockets;
using System.Windows.Media;

namespace CybeRa
{
     /// <summary>
    /// ExcelMsgWin.xaml 的交互逻辑
    /// </summary>
    public partial class ExcelMsgWin : Window
    {
        /// <summary>
        /// The Owner cast to MainWindow. The `as` cast yields null when Owner is unset or of
        /// another type. Every command and every logged exception goes through this field.
        /// </summary>
        private MainWindow main;
        public ExcelMsgWin()
        {
            InitializeComponent();
           
        }

        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // SourceInitialized fires before Loaded, so by now this normally just assigns the
                // same owner again.
                main = this.Owner as MainWindow;
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            try
            {
                // The base call must come first so that the native window and its HwndSource exist
                // before the hook is added.
                base.OnSourceInitialized(e);
                // Owner must be set before the window is shown, or main stays null when the first
                // message arrives.
                if (main == null)
                    main = this.Owner as MainWindow;
                win_SourceInitialized(this, e);
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }

        /// <summary>
        /// 消息处理方法
        /// </summary>
        /// <param name="hwnd">窗口句柄</param>
        /// <param name="msg">消息id</param>
        /// <param name="wParam">指定附加信息</param>
        /// <param name="lParam">指定附加信息</param>
        /// <param name="handled">是否已经处理过此事件</param>
        /// <returns></returns>
        protected virtual IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                // The raw values are wrapped in a WinForms Message so that GetLParam can marshal
                // lParam into a struct.
                System.Windows.Forms.Message m = new System.Windows.Forms.Message();
                m.Msg = msg;
                m.LParam = lParam;
                m.WParam = wParam;
                switch (m.Msg)
                {
                    case CybeRa.common.SendReceive.WM_COPYDATA:
                        String res = "";
                        // A wParam of -1 selects the nested layout. lParam points to a
                        // Zd_COPYDATASTRUCT, whose lpData points in turn to a TestParam that holds
                        // the text. In this case the stored handle is found by window title
                        // instead of being taken from wParam.
                        if (wParam == new IntPtr(-1))
                        {
                            main.excelHandle = SendReceive.FindWindow("", "TelnoRioMT4");
                            //wParam为-1为excel发送的消息
                            SendReceive.Zd_COPYDATASTRUCT cds = (SendReceive.Zd_COPYDATASTRUCT)m.GetLParam(typeof(SendReceive.Zd_COPYDATASTRUCT));
                            SendReceive.TestParam test = (SendReceive.TestParam)Marshal.PtrToStructure(cds.lpData, typeof(SendReceive.TestParam));
                            res = Utils.nvl(test.Content);

                        }
                        else
                        {
                            // In any other case wParam is taken as the sender's window handle.
                            // lParam is read as a COPYDATASTRUCT whose lpData field already holds
                            // the text.
                            main.excelHandle = wParam;
                            SendReceive.COPYDATASTRUCT myCDS = new SendReceive.COPYDATASTRUCT();
                            myCDS = (SendReceive.COPYDATASTRUCT)m.GetLParam(myCDS.GetType());

                            res = Utils.nvl(myCDS.lpData);
                        }
                        // The inner try logs a failing handler and still reaches the break. The
                        // outer catch only covers marshalling and handle lookup.
                        try
                        {
                            // Prefixes are tested in this order and the first match wins. If one
                            // CommandCode starts with another, only the earlier branch ever runs
                            // for it. Text that matches no prefix is dropped without any action.
                            if (res.StartsWith(CommandCode.ORDER))
                            {
                                main.doExcelOrder(res);
                            }
                            else if (res.StartsWith(CommandCode.CANCEL))
                            {
                                main.doExcelCancel(res);
                            }
                            else if (res.StartsWith(CommandCode.MODIFY))
                            {
                                main.doExcelModify(res);
                            }
                            else if (res.StartsWith(CommandCode.MARKET01))
                            {
                                main.doExcelMarket(res);
                            }
                            else if (res.StartsWith(CommandCode.OPENSEARCH))
                            {
                                main.doExcelHoldList(res);
                            }
                            //用于调试 获取要哪些用户信息
                            else if (res.StartsWith("test"))
                            {
                                // Any text beginning with "test" calls this handler without
                                // passing the text on.
                                main.doExcelRequestUser();
                            }
                        }
                        catch (Exception ex)
                        {
                            main.logException(ex);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
            // handled is never set to true, so WPF still does its default processing for every
            // message, WM_COPYDATA included. The reply sent back to the caller is always zero.
            return IntPtr.Zero;
        }

        //获取窗口句柄
        protected void win_SourceInitialized(object sender, EventArgs e)
        {
            try
            {
                // The handle only exists after SourceInitialized, which is why this runs from
                // OnSourceInitialized and not from the constructor.
                IntPtr handle = (new WindowInteropHelper(this)).Handle;
                // The hook sees every message for this window, not only WM_COPYDATA. Adding it
                // twice would run each command twice.
                HwndSource.FromHwnd(handle).AddHook(new HwndSourceHook(WindowProc));
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }
    }

    //客户端对自定义颜色的定义
    class FengGeSetInfo : ColorModel, INotifyPropertyChanged
    {
        /// PropertyChangedEventHandler 是一个委托类型，它接受两个参数 - 发送事件的对象，
        /// 以及作为 PropertyChangedEventArgs 参数的属性更改的名称。
        public event PropertyChangedEventHandler PropertyChanged;

        /// 用可存取 PropertyChanged 事件的方法引发属性更改事件
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means that a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// 公共属性
        public DateTime date { get; set; }
        /// <summary>
        /// These auto-properties raise no change notification, so bound controls won't refresh when
        /// they change after binding.
        /// </summary>
        public double open { get; set; }
        public double high { get; set; }
        public double low { get; set; }
        public double close { get; set; }
        public double volume { get; set; }


        /// 私有字段
        private Brush RowBorderColor;
        /// <summary>
        /// Backing fields for the notifying brush properties below. They are null until they are
        /// first assigned.
        /// </summary>
        private Brush RowBackColor;
        private Brush BackColor;
        public Brush rowBorderColor
        {
            get { return this.RowBorderColor; }
            set
            {
                // The check compares references. Assigning a new brush object with the same colour
                // still raises PropertyChanged, while assigning the same instance again does not.
                if (this.RowBorderColor != value)
                {
                    this.RowBorderColor = value;
                    OnPropertyChanged("rowBorderColor");
                }
            }
        }
        public Brush rowBackColor
        {
            get { return this.RowBackColor; }
            set
            {
                if (this.RowBackColor != value)
                {
                    this.RowBackColor = value;
                    OnPropertyChanged("rowBackColor");
                }
            }
        }
        public Brush backColor
        {
            get { return this.BackColor; }
            set
            {
                if (this.BackColor != value)
                {
                    this.BackColor = value;
                    OnPropertyChanged("backColor");
                }
            }
        }


        /// <summary>
        /// This is registered without metadata, so its default value is null and no change callback
        /// runs. Notification goes through the property system instead of PropertyChanged. The
        /// registered name must match the CLR wrapper so that bindings resolve.
        /// </summary>
        public static DependencyProperty cellFontColorProperty = DependencyProperty.Register("cellFontColor", typeof(System.Windows.Media.Brush), typeof(FengGeSetInfo));
        public Brush cellFontColor
        {
            // Get and set go straight to the base class's property store. Logic added to this
            // wrapper would be skipped when the value is set through bindings or styles.
            get { return (Brush)base.GetValue(cellFontColorProperty); }
            set { base.SetValue(cellFontColorProperty, value); }
        }

        /// <summary>
        /// It follows the same pattern as cellFontColor: the default is null, and it is notified
        /// through the property system.
        /// </summary>
        public static DependencyProperty cellFontColor2Property = DependencyProperty.Register("cellFontColor2", typeof(System.Windows.Media.Brush), typeof(FengGeSetInfo));
        public Brush cellFontColor2
        {
            get { return (Brush)base.GetValue(cellFontColor2Property); }
            set { base.SetValue(cellFontColor2Property, value); }
        }


        /// <summary>
        /// It follows the same registration pattern. Each of these names can be registered only
        /// once for this owner type, or the type initializer throws.
        /// </summary>
        public static DependencyProperty cellFontColor3Property = DependencyProperty.Register("cellFontColor3", typeof(System.Windows.Media.Brush), typeof(FengGeSetInfo));
        public Brush cellFontColor3
        {
            get { return (Brush)base.GetValue(cellFontColor3Property); }
            set { base.SetValue(cellFontColor3Property, value); }
        }


        /// <summary>
        /// This is the fourth cell font brush. It is registered like the others, with a null
        /// default and no callback.
        /// </summary>
        public static DependencyProperty cellFontColor4Property = DependencyProperty.Register("cellFontColor4", typeof(System.Windows.Media.Brush), typeof(FengGeSetInfo));
        public Brush cellFontColor4
        {
            get { return (Brush)base.GetValue(cellFontColor4Property); }
            set { base.SetValue(cellFontColor4Property, value); }
        }


        /// <summary>
        /// This is the fifth cell font brush. The wrapper below only casts the stored value back to
        /// Brush.
        /// </summary>
        public static DependencyProperty cellFontColor5Property = DependencyProperty.Register("cellFontColor5", typeof(System.Windows.Media.Brush), typeof(FengGeSetInfo));
        public Brush cellFontColor5
        {
            get { return (Brush)base.GetValue(cellFontColor5Property); }
            set { base.SetValue(cellFontColor5Property, value); }
        }
    }
}
