/*
 * Win32 declarations for passing text between windows with WM_COPYDATA. A window is found by its
 * title with FindWindow, and SendMessage delivers a COPYDATASTRUCT whose string the marshaller
 * converts to ANSI for the duration of the call.
 */
using System;
using System.Runtime.InteropServices;

namespace CybeRa.common
{
    /// <summary>
    /// 与Excel(ExcelMsgWin)和内盘行情程序(InnerMarketMsgWin)之间用WM_COPYDATA收发消息
    /// </summary>
    public class SendReceive
    {
        public const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// lpData按系统默认代码页(ANSI)传送，cbData为字节数加1
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public uint cbData;
            /// <summary>
            /// LPStr makes the marshaller allocate an ANSI copy of the string. cbData is not
            /// computed here, so the caller must fill it in.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        /// <summary>
        /// 发送方(wParam为-1)的结构：lpData指向一个TestParam
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Zd_COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            /// <summary>
            /// A raw pointer, which the receiving side reads with Marshal.PtrToStructure into a
            /// TestParam.
            /// </summary>
            public IntPtr lpData;
        }

        /// <summary>
        /// Zd_COPYDATASTRUCT.lpData所指的消息内容
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TestParam
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string Content;
        }

        //按窗口标题查找窗口
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        //发送WM_COPYDATA消息
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref COPYDATASTRUCT lParam);
    }
}
