/*
 * Wraps one received NetInfo as event data. It also defines the delegate type that
 * TelnoRioClientSocket's infoEvent uses, which passes the client itself as the sender.
 */
using CommonClassLib;
using System;
using System.Runtime.CompilerServices;

namespace ClassLibrarySocket
{
    // Signature for the NetInfo event
    public class NetInfoEventHandler : EventArgs
    {
        private NetInfo eventArg;

        public NetInfoEventHandler(NetInfo EventArg)
        {
            eventArg = EventArg;
        }

        public delegate void InfoEventHandler(TelnoRioClientSocket sender, NetInfoEventHandler e);

        public NetInfo EventArg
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
