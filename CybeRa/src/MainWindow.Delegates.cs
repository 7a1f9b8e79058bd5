/*
 * Declares the private delegate types used on MainWindow for refreshing displayed data, handling
 * received messages and triggering market-data requests, plus a small struct marshaled to native
 * code. The refresh signatures take an untyped object array, a StockInfo or nothing, and the
 * receive signatures take the raw received text.
 */
namespace CybeRa
{
    using CommonClassLib;
    using System.Runtime.InteropServices;
    using System.Windows;

    public partial class MainWindow : Window
    {
        private delegate void FrushAccountDataEvent(object[] obj);

        private delegate void FrushCancelDataEvent(object[] paramsObj);

        private delegate void FrushChiCangDataEvent(object[] paramsObj);

        private delegate void FrushFilledDataEvent(object[] paramsObj);

        private delegate void FrushFilledMarketDataEvent(StockInfo info);

        private delegate void FrushHangQingDataEvent();

        private delegate void FrushLoadFilledDataEvent(object[] paramsObj);

        private delegate void FrushLoadOrderDataEvent(object[] paramsObj);

        private delegate void FrushMarketDataEvent(StockInfo info);

        private delegate void FrushOrderDataEvent(object[] info);

        private delegate void FrushPriceMarketDataEvent(StockInfo info);

        private delegate void FrushStatusEvent();

        private delegate void FrushTradeDataEvent();

        private delegate void FrushTradeListEvent();

        /// <summary>
        /// GetReceive* handlers all take the raw message string except the order handler below,
        /// which takes an already built NetInfo.
        /// </summary>
        private delegate void GetReceiveAccountDataEvent(string receiveMessage);

        private delegate void GetReceiveCancelDataEvent(string receiveMessage);

        private delegate void GetReceiveChiCangDataEvent(string receiveMessage);

        private delegate void GetReceiveFilledDataEvent(string receiveMessage);

        private delegate void GetReceiveFilledMarketDataEvent(string receiveMessage);

        private delegate void GetReceiveMarketDataEvent(string receiveMessage);

        private delegate void GetReceiveOrderDataEvent(NetInfo obj);

        private delegate void GetReceivePriceMarketDataEvent(string receiveMessage);

        /// <summary>
        /// Both fields are marshaled as 4-byte unsigned integers, so the native layout is 8 bytes;
        /// cbSize is declared int in C# but still travels as U4.
        /// </summary>
        private struct LASTINPUTINFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public int cbSize;

            [MarshalAs(UnmanagedType.U4)]
            public uint dwTime;
        }

        /// <summary>
        /// The Load* handlers keep the same string-message shape as the GetReceive* handlers above.
        /// </summary>
        private delegate void LoadReceiveFilledDataEvent(string receiveMessage);

        private delegate void LoadReceiveOrderDataEvent(string receiveMessage);

        private delegate void NoOrderNoDataListDelegate();

        private delegate void NoSystemNoDataListDelegate();

        private delegate void ReSendRequestMarketDataEvent();

        /// <summary>
        /// Request arguments travel as an untyped object array, while the resend variant below
        /// takes none.
        /// </summary>
        private delegate void SendRequestMarketDataEvent(object[] param);

        private delegate void clientReceiveDelegate();
    }
}
