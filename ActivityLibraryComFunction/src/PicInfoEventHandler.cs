/*
 * Carries one command string from the drawing-tool window to its subscribers. It also declares the
 * delegate type those subscribers use. The string is stored and returned unchanged and is never
 * parsed here.
 */
using System;

namespace ActivityLibraryComFunction
{
    // 画线工具窗口事件的参数
    public class PicInfoEventHandler : EventArgs
    {
        /// <summary>
        /// 格式为"命令@参数"：1画线类型，2颜色，3关闭，4清除
        /// </summary>
        private string eventArg;

        public PicInfoEventHandler(string EventArg)
        {
            eventArg = EventArg;
        }

        /// <summary>
        /// The delegate is nested inside the argument class, so handlers refer to it as
        /// PicInfoEventHandler.PicFormInfoEventHandler.
        /// </summary>
        public delegate void PicFormInfoEventHandler(object sender, PicInfoEventHandler e);

        public string EventArg
        {
            get
            {
                return eventArg;
            }

            set
            {
                eventArg = value;
            }
        }
    }
}
