/*
 * Carries one status or error text as event data. It also defines the delegate type for
 * TelnoRioClientSocket's sysInfoEvent, which receives the client as the sender.
 */
using CommonClassLib;
using System;

namespace ClassLibrarySocket
{
    // Signature for the SysInfo event
    public class SysInfoEventHandler : EventArgs
    {
        private string eventArg;

        public SysInfoEventHandler(string EventArg)
        {
            eventArg = EventArg;
        }

        public delegate void SysInfoHandler(TelnoRioClientSocket sender, SysInfoEventHandler e);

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
