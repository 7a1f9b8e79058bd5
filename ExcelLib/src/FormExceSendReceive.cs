/*
 * Runs a small minimized Windows Forms window that swaps text messages with another process
 * through WM_COPYDATA. TestSendInfo finds a window titled "ExcelMsgWin" and sends it a string,
 * passing this form's handle as the sender. DefWndProc handles incoming WM_COPYDATA strings: it
 * splits each one on '@' and uses the first field to choose a record type. Order, fill, cancel and
 * modify records are added to static lists on ExcelValue, and market quotes are added or updated
 * in place in ExcelValue.marketInfo. Error replies set static error fields, and after each kind
 * the matching ExcelValue callback's UpdateNotify is called if one is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ExcelLib
{
    public class FormExceSendReceive : Form
    {

        #region UI

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and the check in
        /// Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The form is sized to a tiny client area and starts minimized, so it serves mostly as a
        /// window that can send and receive messages.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(174, 26);
            this.Name = "FormExceSendReceive";
            this.Text = "ComExceSendReceive";
            this.WindowState = FormWindowState.Minimized;
            this.ResumeLayout(false);
        }
        #endregion
        public FormExceSendReceive()
        {
            InitializeComponent(); 
        }

        /// <summary>
        /// Returns 1 if no window titled "ExcelMsgWin" is found and 0 once SendMessage returns;
        /// whatever SendMessage returns is ignored. The byte count is used only to set cbData,
        /// while lpData holds the string itself.
        /// </summary>
        public int TestSendInfo(string sendInfo)
        {
            IntPtr handle = SendReceive.FindWindow(null, "ExcelMsgWin");
            if (handle == IntPtr.Zero)
            {
                ExcelValue.myLog.LogError(5, "client :not run!" );
                return 1; 
            }
  
            
            ExcelValue.myLog.LogError(5, "client : run and send!");
            byte[] myByte = System.Text.Encoding.Default.GetBytes(sendInfo);
            int arrSize = myByte.Length;

            SendReceive.COPYDATASTRUCT copyData;
            copyData.dwData = (IntPtr)100;
            copyData.lpData = sendInfo;
            // The length counts bytes in the system default encoding plus one more byte; for
            // example, "abc" gives 3 bytes, so cbData is 4.
            copyData.cbData = (uint)(arrSize + 1);
            // Reading Handle creates the window handle if it doesn't exist yet, and passing it as
            // wParam tells the receiver which window sent the data.
            IntPtr inPtr = this.Handle;
            SendReceive.SendMessage(handle, SendReceive.WM_COPYDATA, inPtr, ref copyData);
            return 0;
        }

        /// <summary>
        /// WM_COPYDATA is handled here before default processing, and every message, this one
        /// included, is still passed to base.DefWndProc at the end.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
		        case SendReceive.WM_COPYDATA:
                    // 操作字符串
                    SendReceive.COPYDATASTRUCT stu = new SendReceive.COPYDATASTRUCT();
                    Type t = stu.GetType();
                    // GetLParam reads the structure that lParam points to into a new
                    // COPYDATASTRUCT of the given type.
                    stu = (SendReceive.COPYDATASTRUCT)m.GetLParam(t);
                    string recMessage = stu.lpData;
                    // A null lpData becomes an empty string, and splitting that gives one empty
                    // element, so objarr[0] can always be read and no branch below matches. For
                    // example, "ORDER001@a@b..." gives objarr[0] == "ORDER001".
                    string[] objarr = (recMessage ?? string.Empty).Split('@');
                    ExcelValue.myLog.LogError(5, "receive : " + recMessage);

                    // The length check covers indexes 1 to 11. A message that is too short matches
                    // no branch and is dropped after being logged, and any extra fields are
                    // ignored.
                    if (objarr[0] == "ORDER001" && objarr.Length >= 12)
                    {
                        ExcelInfo info = new ExcelInfo();

                        InfoOrder infoOrder = new InfoOrder();
                        infoOrder.localNo = objarr[1];
                        infoOrder.systemNo = objarr[2];
                        infoOrder.orderNo = objarr[3];
                        infoOrder.exchangeNo = objarr[4];
                        infoOrder.code = objarr[5];
                        infoOrder.buySale = objarr[6];
                        infoOrder.orderNumber = objarr[7];
                        infoOrder.orderPrice = objarr[8];
                        infoOrder.orderDate = objarr[9];
                        infoOrder.orderTime = objarr[10];
                        infoOrder.orderStatus = objarr[11];


                        // The counter goes up before it is copied, so each record takes the
                        // counter's new value as its InfoIndex.
                        ExcelValue.orderIndex++;
                        info.InfoIndex = ExcelValue.orderIndex;
                        info.TopicId = -1;
                        info.InfoValue = infoOrder;
                        ExcelValue.clientOrderIn.Add(info);

                        // The record is added to the list before the callback runs, so the
                        // consumer can already see it when it is notified.
                        if (ExcelValue.m_OrderCallback != null)
                        {
                            ExcelValue.myLog.LogError(5, "m_OrderCallback:call UpdateNotify run!");
                            ExcelValue.m_OrderCallback.UpdateNotify();
                        }
                        else
                        {
                            ExcelValue.myLog.LogError(5, "m_OrderCallback:is null!");
                        }

                    }
                    else if (objarr[0] == "FILCST01" && objarr.Length >= 12)
                    {
                        ExcelInfo info = new ExcelInfo();

                        InfoFilled infoOrder = new InfoFilled();
                        infoOrder.fillNo = objarr[1];
                        infoOrder.orderNo = objarr[2];
                        infoOrder.systemNo = objarr[3];
                        infoOrder.localNo = objarr[4];
                        infoOrder.exchangeNo = objarr[5];
                        infoOrder.code = objarr[6];
                        infoOrder.buySale = objarr[7];
                        infoOrder.filledNum = objarr[8];
                        infoOrder.filledPrice = objarr[9];
                        infoOrder.filledDate = objarr[10];
                        infoOrder.filledTime = objarr[11];

                        ExcelValue.fillIndex++;
                        info.InfoIndex = ExcelValue.fillIndex;
                        info.TopicId = -1;
                        info.InfoValue = infoOrder;
                        ExcelValue.filledOederIn.Add(info);


                        if (ExcelValue.m_FilledCallback != null)
                        {
                            ExcelValue.m_FilledCallback.UpdateNotify();
                            ExcelValue.myLog.LogError(5, "FilledCallBack is run : ");
                        }
                        else
                        {
                            ExcelValue.myLog.LogError(5, "FilledCallBack is null : ");
                        }
                    }
                    else if (objarr[0] == "CANCEL01" && objarr.Length >= 10)
                    {
                        ExcelInfo info = new ExcelInfo();

                        InfoCancel infoOrder = new InfoCancel();
                        infoOrder.systemNo = objarr[1];
                        infoOrder.orderNo = objarr[2];
                        infoOrder.cancelNo = objarr[3];
                        infoOrder.exchangeNo = objarr[4];
                        infoOrder.code = objarr[5];
                        infoOrder.buySale = objarr[6];
                        infoOrder.cancelNum = objarr[7];
                        infoOrder.cancelDate = objarr[8];
                        infoOrder.cancelTime = objarr[9];

                        ExcelValue.cancelIndex++;
                        info.InfoIndex = ExcelValue.cancelIndex;
                        info.TopicId = -1;
                        info.InfoValue = infoOrder;
                        ExcelValue.cancelOederIn.Add(info);

                        if (ExcelValue.m_CancelCallback != null)
                        {
                            ExcelValue.m_CancelCallback.UpdateNotify();
                            ExcelValue.myLog.LogError(5, "m_CancelCallback is run : ");
                        }
                        else
                        {
                            ExcelValue.myLog.LogError(5, "m_CancelCallback is null : ");
                        }
                    }
                    else if (objarr[0] == "MODIFY01" && objarr.Length >= 10)
                    {
                        ExcelInfo info = new ExcelInfo();

                        InfoModify infoOrder = new InfoModify();
                        infoOrder.systemNo = objarr[1];
                        infoOrder.orderNo = objarr[2];
                        infoOrder.exchangeNo = objarr[3];
                        infoOrder.code = objarr[4];
                        infoOrder.buySale = objarr[5];
                        infoOrder.orderNum = objarr[6];
                        infoOrder.orderPrice = objarr[7];
                        infoOrder.modifyDate = objarr[8];
                        infoOrder.modifyTime = objarr[9];

                        ExcelValue.modifyIndex++;
                        info.InfoIndex = ExcelValue.modifyIndex;
                        info.TopicId = -1;
                        info.InfoValue = infoOrder;
                        ExcelValue.modifyOederIn.Add(info);

                        if (ExcelValue.m_ModifyCallback != null)
                        {
                            ExcelValue.m_ModifyCallback.UpdateNotify();
                            ExcelValue.myLog.LogError(5, "m_ModifyCallback is run : ");
                        }
                        else
                        {
                            ExcelValue.myLog.LogError(5, "m_ModifyCallback is null : ");
                        }
                    }
                    else if (objarr[0] == "MARKET01" && objarr.Length >= 38)
                    {
                        InfoMarket resultMarket = null;
                        // A linear search finds the quote by exchange code plus code, and
                        // changeIndex stores its 1-based position; a match at i = 2 sets
                        // changeIndex to 3.
                        for (int i = 0; i < ExcelValue.marketInfo.Count(); i++)
                        {
                            if ((ExcelValue.marketInfo[i].exchangeCode == objarr[1]) && 
                                (ExcelValue.marketInfo[i].code == objarr[2]))
                            {
                                resultMarket = ExcelValue.marketInfo[i];
                                ExcelValue.changeIndex = i + 1;
                                break;
                            }
                        }

                        if (resultMarket != null)
                        {
                            // The shared object in marketInfo is changed directly, so no
                            // reinsertion is needed.
                            ModifyMarketInfo(resultMarket, objarr);
                        }
                        else
                        {
                            InfoMarket market = new InfoMarket();
                            market.exchangeCode = objarr[1];
                            market.code = objarr[2];
                            ModifyMarketInfo(market, objarr);
                            // A new quote goes at the end, so Count afterwards is its 1-based
                            // position, which matches the changeIndex rule used for found entries.
                            ExcelValue.marketInfo.Add(market);

                            ExcelValue.changeIndex = ExcelValue.marketInfo.Count();
                        }
                        
                        
                        if (ExcelValue.m_MarketCallback != null)
                        {
                            ExcelValue.m_MarketCallback.UpdateNotify();
                            ExcelValue.myLog.LogError(5, "m_MarketCallback is run : ");
                        }
                        else
                        {
                            ExcelValue.myLog.LogError(5, "m_MarketCallback is null : ");
                        }
                    }
                    else if (((objarr[0] == "00002") || (objarr[0] == "00000")) && objarr.Length >= 2)
                    {
                        ExcelValue.errorIndex = 1;
                        ExcelValue.errorContent = objarr[1];
                        if (ExcelValue.m_ErrorCallback != null)
                        {
                            ExcelValue.m_ErrorCallback.UpdateNotify();
                        }
                    }


                    break;
            }
            base.DefWndProc(ref m);
        }

        /// <summary>
        /// Fills in quote fields by position from indexes 3 to 37, so the caller must pass at least
        /// 38 elements. The exchange code and code are not changed; for a new quote the caller sets
        /// them first. Each call sets update to "1" and TopicId to -1.
        /// </summary>
        private void ModifyMarketInfo(InfoMarket market, string[] objarr)
        {
            market.buyPrice = objarr[3];
            market.buyNumber = objarr[4];
            market.salePrice = objarr[5];
            market.saleNumber = objarr[6];
            market.currPrice = objarr[7];
            market.currNumber = objarr[8];
            market.high = objarr[9];
            market.low = objarr[10];
            market.open = objarr[11];
            market.oldClose = objarr[12];
            market.close = objarr[13];
            market.time = objarr[14];
            market.filledNum = objarr[15];
            market.holdNum = objarr[16];
            market.buyPrice2 = objarr[17];
            market.buyPrice3 = objarr[18];
            market.buyPrice4 = objarr[19];
            market.buyPrice5 = objarr[20];
            market.buyNumber2 = objarr[21];
            market.buyNumber3 = objarr[22];
            market.buyNumber4 = objarr[23];
            market.buyNumber5 = objarr[24];
            market.salePrice2 = objarr[25];
            market.salePrice3 = objarr[26];
            market.salePrice4 = objarr[27];
            market.salePrice5 = objarr[28];
            market.saleNumber2 = objarr[29];
            market.saleNumber3 = objarr[30];
            market.saleNumber4 = objarr[31];
            market.saleNumber5 = objarr[32];
            market.hideBuyPrice = objarr[33];
            market.hideBuyNumber = objarr[34];
            market.hideSalePrice = objarr[35];
            market.hideSaleNumber = objarr[36];
            market.type = objarr[37];
            market.update = "1";            
            market.TopicId = -1;
        }
    }
}
