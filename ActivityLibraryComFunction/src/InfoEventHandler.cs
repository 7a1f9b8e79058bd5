/*
 * EventArgs wrapper carrying one InfoClass message, plus the nested FormInfoEventHandler delegate
 * type whose handlers receive the sending Form and this wrapper, so chart windows can report
 * messages back to the main window.
 */
using System;
using System.Windows.Forms;

namespace ActivityLibraryComFunction
{
    // 窗口消息事件的参数
    public class InfoEventHandler : EventArgs
    {
        private InfoClass eventArg;

        public InfoEventHandler(InfoClass EventArg)
        {
            eventArg = EventArg;
        }

        /// <summary>
        /// 图形窗口向主窗口发消息，sender为发消息的窗口
        /// </summary>
        public delegate void FormInfoEventHandler(Form sender, InfoEventHandler e);

        public InfoClass EventArg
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
