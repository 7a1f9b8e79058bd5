/*
 * Declares the user32 calls and the structure needed to find another program's window by its title
 * and send it a string with WM_COPYDATA.
 */
using System;
using System.Runtime.InteropServices;

namespace CybeRa.common
{
    /// <summary>
    /// 与外部下单程序(窗口SSFEXCEL_SORIMACHI)之间用WM_COPYDATA收发消息所需的Windows API
    /// </summary>
    public class Win32API
    {
        public const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// dwData为消息类型，lpData按UTF-16传送，cbData为字节数(字符数*2)
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public uint cbData;
            /// <summary>
            /// The string is marshalled as a pointer to null-terminated UTF-16 text, so cbData must
            /// be computed from that encoding.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpData;
        }

        //按窗口标题查找窗口
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        //发送WM_COPYDATA消息
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref COPYDATASTRUCT lParam);
    }
}
