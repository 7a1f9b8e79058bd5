/*
 * Keeps a borderless window from covering the taskbar when it is maximized. WmGetMinMaxInfo is
 * meant to run while the window handles WM_GETMINMAXINFO. It reads the MINMAXINFO the system
 * passed and looks up the monitor nearest the window. It then overwrites the maximized position
 * and size with that monitor's work area and writes the structure back to the same pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace CybeRa.common
{
    /// <summary>
    /// 无边框窗口最大化时只占满所在显示器的工作区(不盖住任务栏)：
    /// 处理WM_GETMINMAXINFO时把最大化的位置和大小设为显示器工作区。
    /// </summary>
    public class FullScreenManager
    {
        private const int MONITOR_DEFAULTTONEAREST = 0x00000002;

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// A class rather than a struct, so the marshaller passes it to GetMonitorInfo by
        /// reference; cbSize is preset to the structure size, which the API requires.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class MONITORINFO
        {
            public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
            public RECT rcMonitor = new RECT();
            public RECT rcWork = new RECT();
            public int dwFlags = 0;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, int dwFlags);

        [DllImport("user32.dll")]
        private static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);

        /// <summary>
        /// lParam为WM_GETMINMAXINFO的MINMAXINFO结构指针
        /// </summary>
        public static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
            // Asking for the nearest monitor still yields one when the window lies off every
            // screen.
            IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
            if (monitor != IntPtr.Zero)
            {
                MONITORINFO monitorInfo = new MONITORINFO();
                GetMonitorInfo(monitor, monitorInfo);
                RECT rcWorkArea = monitorInfo.rcWork;
                RECT rcMonitorArea = monitorInfo.rcMonitor;
                // The maximized position is relative to the monitor's origin, hence the difference
                // between the work and monitor rectangles; for example, a 40-pixel taskbar on the
                // left of a monitor starting at x 0 gives ptMaxPosition.x 40.
                mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
                mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
                // The size is the work area itself; for example, a 1920x1080 monitor with a
                // 40-pixel taskbar at the bottom yields 1920x1040.
                mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
                mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);
            }
            // The edits were made to a managed copy, and the system only sees what is written back
            // into lParam.
            Marshal.StructureToPtr(mmi, lParam, true);
        }
    }
}
