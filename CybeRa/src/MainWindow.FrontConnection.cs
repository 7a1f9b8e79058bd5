/*
 * Manages the quote-list tabs, the socket link to the front server, the parsing of received
 * packets and a local file of logged-in users. Tab Tags serve as list indices: SaveTabHeYue keeps
 * only contract rows whose TabIndex is one of them, and ReadSaveFileHeYue loads those rows back
 * from HeYueSelectedListFile. That path is set per user on a successful login, so it must be set
 * before either method runs. A connect callback wraps the TcpClient in a DataReadWrite and starts
 * a read loop. Each loop adds incoming bytes to that object and, guarded by its existDealThread
 * flag, starts one worker thread that splits the bytes into packets and hands each to a
 * do_OneReceive* handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.IO;

using System.Net.Sockets;
using System.Threading;


using CommonClassLib;
using CommonFunction;


using CybeRa.common;
using System.Windows.Threading;
using Wpf.Controls;

using System.Management;
using System.Diagnostics;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region myTabListEditAdd

        /// <summary>
        /// 增加行情列表单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_HangQing_AddNew_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The limit counts tabs that exist now, so deleting a tab frees a slot even though
                // TabIndexCount does not go down.
                if (tabControl_HangQing.Items.Count >= maxHangQingTabListNum)
                {
                    System.Windows.Forms.MessageBox.Show("目前最多只支持" + maxHangQingTabListNum + "个行情列表");
                    return;
                }
                
                WPFTabNameInput wptni = new WPFTabNameInput();

                // The suggested name uses the next index. With TabIndexCount at 2, the dialog
                // opens with the suffix 3.
                wptni.textBox1.Text = "期货行情" + (TabIndexCount + 1);
                // On cancel the method returns before TabIndexCount is incremented, so no index is
                // used up.
                if (wptni.ShowDialog() == false) return;
                string TabName = wptni.textBox1.Text;

                // TabIndexCount only grows here. The new tab's Tag takes the new value, so a Tag
                // from a deleted tab is never handed out again in this session.
                TabIndexCount++;
                System.Windows.Controls.TabItem tabitem = new System.Windows.Controls.TabItem();
                // The Tag is the integer list index that contract rows carry as TabIndex, and that
                // SaveTabItemInFile writes after the '@'.
                tabitem.Tag = TabIndexCount;
                tabitem.Header = new TextBlock() { Text = TabName };

                tabControl_HangQing.Items.Add(tabitem);
                tabitem.Focus();
            }
            catch (Exception ecp_md) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ecp_md.TargetSite + ecp_md.Message + ecp_md.StackTrace + ecp_md.ToString()); }
        }

        //根据行情列表数量同步索引
        private void AddTabItemFromFile()
        {
            try
            {
                // Sets the counter to one less than the number of tabs. With three tabs it becomes
                // 2, so the next tab added gets Tag 3 and the default suffix 3.
                TabIndexCount = tabControl_HangQing.Items.Count-1;                               
            }
            catch (Exception ecp_md) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ecp_md.TargetSite + ecp_md.Message + ecp_md.StackTrace + ecp_md.ToString()); }
        }

        //行情列表存到文件
        private void SaveTabItemInFile()
        {
            try
            {
                File.Delete(TabItemFile);
                string whole_tabitem = "";
                string TableIndex = "";
                // The file is written with the system default ANSI encoding, not UTF-8.
                Stream myStream = new FileStream(TabItemFile, FileMode.Create, FileAccess.Write);
                StreamWriter sw = new StreamWriter(myStream, Encoding.Default);

                // Tabs are written in display order. Each entry is the header's string form and
                // the Tag joined by '@', and entries are separated by commas.
                for (int i = 0; i < tabControl_HangQing.Items.Count; i++)
                {
                    System.Windows.Controls.TabItem t = (System.Windows.Controls.TabItem)tabControl_HangQing.Items[i];
                    // The empty string marks the first entry, which gets no leading comma.
                    if (whole_tabitem == "")
                    {
                        whole_tabitem = t.Header + "@" + t.Tag.ToString();
                        TableIndex = t.Tag.ToString();
                    }
                    else
                    {
                        whole_tabitem = whole_tabitem + "," + t.Header + "@" + t.Tag.ToString();
                        TableIndex += "," + t.Tag.ToString();
                    }
                }

                // Everything goes on one line with no newline. An empty tab control leaves an
                // empty file.
                sw.Write(whole_tabitem);
                sw.Flush();
                sw.Close();
            }
            catch (Exception ecp_md) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ecp_md.TargetSite + ecp_md.Message + ecp_md.StackTrace + ecp_md.ToString(), "savetabiteminfile"); }
        }


        //保存
        private void SaveTabHeYue(string input)
        {
            try
            {
                // All saved rows are read first, so rows belonging to tabs not named in input are
                // dropped when the file is rewritten.
                var readAreadyResult_HeYue = ReadSaveFileHeYue();
                List<HeYueInfo> file_content_list = new List<HeYueInfo>();
                // input is a comma-separated list of tab indices, for example "3,1". Each part is
                // parsed with PaseInt and compared with each row's TabIndex.
                string[] tabIndexStrs = input.Split(',');
                for (int tabIndexcc = 0; tabIndexcc < tabIndexStrs.Length; tabIndexcc++)
                {
                    var tabIndexStr = tabIndexStrs[tabIndexcc];

                    // Rows are grouped in the order of input, so for "3,1" tab 3's rows come
                    // before tab 1's. An index given twice writes its rows twice.
                    var resss = readAreadyResult_HeYue.FindAll(q => q.TabIndex == tabIndexStr.PaseInt());
                    file_content_list.AddRange(resss);
                }

                List<string> listSaveStr = new List<string>();

                // The header line is written first because ReadSaveFileHeYue skips the first line
                // as a header.
                listSaveStr.Add("交易所代码,合约名称,合约代码,最小价格变动数,商品类型，点数,昨结算,货币编号,货币名称,合约年月,所在行情列表编号");
                for (int i = 0; i < file_content_list.Count; i++)
                {
                    HeYueInfo heyueinfo_params = file_content_list[i];
                    string lineStr = "";
                    // The field order here must match the subLines indices in ReadSaveFileHeYue.
                    // TabIndex is the eleventh and last field.
                    lineStr = heyueinfo_params.jiaoyisuo_code.nvl() + "," +
                        heyueinfo_params.name.nvl() + "," +
                        heyueinfo_params.code.nvl() + "," +
                        heyueinfo_params.minPriceChange.nvl() + "," +
                        heyueinfo_params.productType.nvl() + "," +
                        heyueinfo_params.productDot.nvl() + "," +
                        heyueinfo_params.oldClose.nvl() + "," +
                        heyueinfo_params.currencyNo.nvl() + "," +
                        heyueinfo_params.currencyName.nvl() + "," +
                        heyueinfo_params.FTradeMonth.nvl() + "," +

                        heyueinfo_params.TabIndex.ToString().nvl();
                    listSaveStr.Add(lineStr);
                }

                // The whole file is replaced with the header plus the filtered rows, written as
                // UTF-8.
                Utils.saveFileContent_UTF8(HeYueSelectedListFile, listSaveStr);
            }
            catch (Exception ecp_md) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ecp_md.TargetSite + ecp_md.Message + ecp_md.StackTrace + ecp_md.ToString(), "savetabheyue"); }

        }

        //读取保存的数据
        private List<HeYueInfo> ReadSaveFileHeYue()
        {
            // The file actually opened is the path returned by ConfirmFileAndModify, not
            // HeYueSelectedListFile itself.
            string newFile = CommonFunction.CommonFunction.ConfirmFileAndModify(HeYueSelectedListFile);
            
            try
            {
                using (Stream myFs = new FileStream(newFile, FileMode.Open, FileAccess.Read))
                {
                    // The contents are decoded as GB2312.
                    using (StreamReader mySr = new StreamReader(myFs, Encoding.GetEncoding("GB2312")))
                    {
                        // Splitting on '\n' alone leaves a '\r' at the end of each line in CRLF
                        // files, which the Trim calls on each field remove. Blank lines are
                        // dropped.
                        string[] lines = mySr.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        List<HeYueInfo> heyueList = new List<HeYueInfo>();
                        CybeRa.MainWindow appWindow = this.Owner as CybeRa.MainWindow;
                        // Starting at 1 skips the header line that SaveTabHeYue writes.
                        for (int i = 1; i < lines.Length; i++)
                        {
                            string contenttmp = lines[i];
                            var subLines = contenttmp.Split(',');
                            string jiaoyisuo_code = subLines[0].Trim();
                            string jiaoyisuo_name = "";
                            // The exchange name is not stored in the file. It is looked up by code
                            // in JiaoYiSuoList, and the first match wins. An unknown code leaves
                            // the name empty.
                            for (int j = 0; j < JiaoYiSuoList.Count; j++)
                            {
                                if (jiaoyisuo_code.nvl().Equals(JiaoYiSuoList[j].code))
                                {
                                    jiaoyisuo_name = JiaoYiSuoList[j].name;
                                    break;
                                }
                            }

                            string name = subLines[1].Trim();
                            string code = subLines[2].Trim();
                            string minPriceChange = subLines[3].Trim();
                            string productType = subLines[4].Trim();
                            string productDot = subLines[5].Trim();
                            string oldClose = subLines[6].Trim();
                            string currencyNo = subLines[7].Trim();
                            string currencyName = subLines[8].Trim();
                            string FTradeMonth = subLines[9].Trim();
                            // Any line with fewer than eleven comma-separated fields throws here,
                            // and the catch then returns an empty list for the whole file.
                            string TabIndExs = subLines[10].Trim();
                            var tmp = new HeYueInfo()
                            {
                                jiaoyisuo_code = jiaoyisuo_code,
                                jiaoyisuo_name = jiaoyisuo_name,
                                name = name,
                                code = code,
                                minPriceChange = minPriceChange,
                                productType = productType,
                                productDot = productDot,
                                oldClose = oldClose,
                                currencyNo = currencyNo,
                                currencyName = currencyName,
                                FTradeMonth = FTradeMonth,
                                TabIndex = TabIndExs.PaseInt(),
                            };
                            heyueList.Add(tmp);
                        }
                        return heyueList;
                        
                    }
                }
            }
            catch (Exception ecp_md) 
            { 
                // Any read or parse failure gives callers an empty list, not null, so SaveTabHeYue
                // can go on and would then write only the header.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ecp_md.TargetSite + ecp_md.Message + ecp_md.StackTrace + ecp_md.ToString(), "readsavefileheyue");
                return new List<HeYueInfo>();
            }
        }

        /// <summary>
        /// 删除当前单击的行情列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGridHangQing_DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            string infomationsys;
            infomationsys = "您确定要删除选中的行情合约列表吗？";
            // Only the OK button removes the tab. The contract rows tagged with its index stay in
            // the contract file until a save filters them out.
            if (System.Windows.Forms.MessageBox.Show(infomationsys, "删除确认提示", System.Windows.Forms.MessageBoxButtons.OKCancel).Equals(System.Windows.Forms.DialogResult.OK))
            {
                System.Windows.Controls.TabItem currenttab = (System.Windows.Controls.TabItem)tabControl_HangQing.SelectedItem;
                // The tab is removed and its Tag is not reused.
                tabControl_HangQing.Items.Remove(currenttab);
                currenttab = null;
            }
        }

        /// <summary>
        /// 修改当前单击的行情tab名称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGridHangQing_modify_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem currenttab = (System.Windows.Controls.TabItem)tabControl_HangQing.SelectedItem;
            WPFTabNameInput wptni = new WPFTabNameInput();

            // The header is assumed to be a TextBlock, which is how the add handler creates it.
            wptni.textBox1.Text = (currenttab.Header as TextBlock).Text;
            // Cancel keeps the old name. Only the header text changes, and the Tag, and with it
            // the tab's contract rows, stays the same.
            if (wptni.ShowDialog() == false) return;
            string TabName = wptni.textBox1.Text;
            (currenttab.Header as TextBlock).Text = TabName;
        }
        #endregion


        #region 将前置机socket连接等分离出来

        private void ConnectFrontCallBack(IAsyncResult iar)
        {
            // The event is signalled before EndConnect, so a thread waiting on allDone is released
            // whether the connect succeeded or failed.
            allDone.Set();
            try
            {
                TcpClient client = (TcpClient)iar.AsyncState;

                // EndConnect throws if the connect failed. The catch then only logs, and no read
                // loop is started.
                client.EndConnect(iar);
                client.NoDelay = false;
                client.ReceiveBufferSize = 10240;

                // Both the primary and the backup reconnect counters are cleared on any successful
                // connect.
                frontBackUpReconnectedNum = 0;
                frontReconnectedNum = 0;

                if (hasLogin)
                {
                    // This runs on an I/O thread, so the window title is changed through the
                    // Dispatcher. The disconnected marker is replaced only if the title contains
                    // it.
                    this.Dispatcher.Invoke(delegate
                    {
                        string itemtitle = this.Title;
                        if (itemtitle.IndexOf("交易服务器已断开") >= 0)
                        {
                            itemtitle = itemtitle.Replace("交易服务器已断开", "交易服务器正常");
                            this.Title = itemtitle;
                        }
                    });
                }

                server_trade_connection_status = Constants.TRADE_NETSTATUS_OK;
                // The new DataReadWrite replaces the object used for sending, and the same object
                // carries the read buffer and packet state for this link.
                this.datareadwriteSendToFront = new DataReadWrite(client);

                // Starts the primary read loop, and ReadCallBack re-arms it after each chunk.
                datareadwriteSendToFront.ns.BeginRead(datareadwriteSendToFront.read, 0, datareadwriteSendToFront.read.Length, new AsyncCallback(ReadCallBack), datareadwriteSendToFront);

            }
            catch (Exception ecp_md) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ecp_md.TargetSite + ecp_md.Message + ecp_md.StackTrace + ecp_md.ToString(), "connectfrontcallback"); }
        }

        private void ConnectFrontBackupCallBack(IAsyncResult iar)
        {
            // Apart from the read callback, which is ReadBackupCallBack, and the failure handling,
            // this follows the same sequence as ConnectFrontCallBack.
            allDone.Set();
            try
            {
                TcpClient client = (TcpClient)iar.AsyncState;

                client.EndConnect(iar);
                client.NoDelay = false;
                client.ReceiveBufferSize = 10240;

                frontBackUpReconnectedNum = 0;
                frontReconnectedNum = 0;

                if (hasLogin)
                {
                    this.Dispatcher.Invoke(delegate
                    {
                        string itemtitle = this.Title;
                        if (itemtitle.IndexOf("交易服务器已断开") >= 0)
                        {
                            itemtitle = itemtitle.Replace("交易服务器已断开", "交易服务器正常");
                            this.Title = itemtitle;
                        }
                    });
                }

                server_trade_connection_status = Constants.TRADE_NETSTATUS_OK;
                // The backup link is stored in the same datareadwriteSendToFront field as the
                // primary, so whichever connect finishes last is the one used for sending.
                this.datareadwriteSendToFront = new DataReadWrite(client);

                // Unlike the primary path, a failed backup connect also calls
                // do_lostTradeBackupConnect from the catch.
                datareadwriteSendToFront.ns.BeginRead(datareadwriteSendToFront.read, 0, datareadwriteSendToFront.read.Length, new AsyncCallback(ReadBackupCallBack), datareadwriteSendToFront);
            }
            catch (Exception ecp_md) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ecp_md.TargetSite + ecp_md.Message + ecp_md.StackTrace + ecp_md.ToString(),"ConnectFrontBackupCallBack"); do_lostTradeBackupConnect(); }
        }
        private void ReadCallBack(IAsyncResult iar)
        {
            // The DataReadWrite passed to BeginRead comes back as the async state, so each
            // connection's loop works on its own buffer and flag.
            DataReadWrite datareadwritetmp = (DataReadWrite)iar.AsyncState;
            try
            {
                int recv = 0;

                recv = datareadwritetmp.ns.EndRead(iar);
                if (recv > 0)
                {
                    // The bytes just read are added to the connection's pending data before any
                    // packet parsing.
                    datareadwritetmp.addData(recv);

                    // existDealThread allows one worker thread per connection at a time. The
                    // worker clears it when done, and bytes that arrive meanwhile build up in the
                    // pending data.
                    if (!datareadwritetmp.existDealThread)
                    {
                        datareadwritetmp.existDealThread = true;
                        // The worker is a background thread, so it does not keep the process alive
                        // on exit.
                        Thread th = new Thread(() => do_ReceiveData(datareadwritetmp));
                        th.IsBackground = true;

                        th.Start();
                    }
                }

                // A zero-byte read means the server closed the connection and ends the loop.
                if (recv <= 0) return;

                // The read buffer is reset and the read is re-armed after bytes arrived.
                // An exception ends the loop for this connection.
                datareadwritetmp.InitReadArray();
                datareadwritetmp.ns.BeginRead(datareadwritetmp.read, 0, datareadwritetmp.read.Length, new AsyncCallback(ReadCallBack), datareadwritetmp);
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "readcallback"); }
        }

        private void ReadBackupCallBack(IAsyncResult iar)
        {
            // Same loop as ReadCallBack, except that a closed connection or an error also calls
            // do_lostTradeBackupConnect.
            DataReadWrite datareadwritetmp = (DataReadWrite)iar.AsyncState;
            try
            {
                int recv = 0;

                recv = datareadwritetmp.ns.EndRead(iar);

                if (recv > 0)
                {
                    datareadwritetmp.addData(recv);

                    if (!datareadwritetmp.existDealThread)
                    {
                        datareadwritetmp.existDealThread = true;
                        Thread th = new Thread(() => do_ReceiveData(datareadwritetmp));
                        th.IsBackground = true;

                        th.Start();
                    }
                }
                
                // A zero-byte read ends the loop and starts the backup lost-connection handling
                // before returning.
                if (recv <= 0) { do_lostTradeBackupConnect(); return; }

                datareadwritetmp.InitReadArray();
                datareadwritetmp.ns.BeginRead(datareadwritetmp.read, 0, datareadwritetmp.read.Length, new AsyncCallback(ReadBackupCallBack), datareadwritetmp);
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "ReadBackupCallBack"); do_lostTradeBackupConnect(); }
        }

        #endregion

        #region 处理返回的数据包
        public void do_ReceiveData(string obj, int type)
        {
            try
            {
                // obj is one packet body with its frame removed. MyReadString fills code,
                // errorCode and the other fields from it.
                NetInfo recvInfo = new NetInfo();
                recvInfo.MyReadString(obj);

                // Heartbeat packets are dropped before any routing.
                if (recvInfo.code == CommandCode.HEARTBIT) { return; }

                //收到的数据包
                if (type == 0)
                {
                    // type 0 goes to do_OneReceiveData, 1 to do_OneReceiveMarketData and 2 to
                    // do_OneReceiveMSGData. Any other value is parsed and then ignored.
                    do_OneReceiveData(recvInfo);
                }
                else if (type == 1)
                {
                    do_OneReceiveMarketData(recvInfo);
                }
                else if (type == 2)
                {
                    do_OneReceiveMSGData(recvInfo);
                }
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "do_ReceiveData"); }
        }
        public void do_ReceiveData(CommonClassLib.DataReadWrite write, string inPut, int type)
        {
            try
            {
                // The input is expected to hold frames of the form {(....N)payload}. The four
                // characters after '(' are skipped, and N is the declared payload length.
                // The half frame left by this connection's last chunk comes first.
                inPut = write.halfPackage + inPut;
                // The saved half frame is cleared at once, and a new one is saved only if this
                // chunk also ends inside a frame.
                write.halfPackage = "";
                int index1 = inPut.IndexOf('{');
                int index2 = inPut.IndexOf('}');
                while (index1 != -1 && index2 != -1)
                {
                    // Traced example: "{(abcd5)hello}" gives "(abcd5)hello" here. The ')' is at 6,
                    // lengthString is "abcd5", and after skipping four characters it is "5". The
                    // body is "hello", whose length 5 matches, so it is dispatched.
                    string tmpInString = inPut.Substring(index1 + 1, index2 - 1);
                    //剔除

                    inPut = inPut.Substring(index2 + 1);
                    index1 = tmpInString.IndexOf('(');
                    index2 = tmpInString.IndexOf(')');
                    string lengthString = tmpInString.Substring(index1 + 1, index2 - 1);
                    lengthString = lengthString.Substring(4);
                    // PaseInt turns the declared length into an integer for comparison with the
                    // body length.
                    int desLength = lengthString.PaseInt();
                    tmpInString = tmpInString.Substring(index2 + 1);
                    // A frame whose body length differs from the declared length is dropped
                    // without any log entry.
                    if (desLength == tmpInString.Length)
                    {
                        do_ReceiveData(tmpInString, type);
                    }

                    // The search restarts on the rest of the input.
                    index1 = inPut.IndexOf('{');
                    index2 = inPut.IndexOf('}');
                }
                // A frame whose '}' has not arrived yet is kept for the next chunk.
                if (index1 != -1)
                {
                    // If a '{' is left but no '}', the text from that '{' on is kept. If no '{' is
                    // left, any trailing text is thrown away.
                    write.halfPackage = inPut.Substring(index1);
                }
                // Clearing the flag lets the next read callback start a new worker for this
                // connection.
                write.existDealThread = false;
            }
            catch (Exception ecp_md) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ecp_md.TargetSite + ecp_md.Message + ecp_md.StackTrace + ecp_md.ToString()); }
        }

        public void do_ReceiveData(CommonClassLib.DataReadWrite write)
        {
            try
            {
                // generateDataPackage is called first, and the loop then reads the packet strings
                // in totalRead.
                write.generateDataPackage();

                // Nothing is parsed or cleared when no packet is complete.
                if (write.totalRead.Count > 0)
                {
                    for (int i = 0; i < write.totalRead.Count; i++)
                    {
                        string tmpInString = write.totalRead[i];

                        if (tmpInString.Length > 0)
                        {
                            // Each non-empty packet is parsed into its own NetInfo and handled in
                            // order on this worker thread.
                            NetInfo recvInfo = new NetInfo();
                            recvInfo.MyReadString(tmpInString);

                            //收到的数据包
                            do_OneReceiveData(recvInfo);
                        }
                    }

                    // The list is cleared after the loop so that handled packets are not handled
                    // again on the next call.
                    write.ClearList();
                }

                // The flag is reset here and also in the catch blocks below.
                write.existDealThread = false;
            }
            catch (ZDException eod)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, eod.TargetSite + eod.Message +  eod.StackTrace + eod.ToString());
                write.ClearList();
                write.existDealThread = false;
            }
            catch (Exception ecp_md) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ecp_md.TargetSite + ecp_md.Message + ecp_md.StackTrace + ecp_md.ToString()); write.ClearList(); write.existDealThread = false; }
        }

        public void do_ReceiveMSGData(CommonClassLib.DataReadWrite write)
        {
            try
            {
                // Same flow as do_ReceiveData(DataReadWrite), but each packet goes to
                // do_OneReceiveMSGData.
                write.generateDataPackage();

                if (write.totalRead.Count > 0)
                {
                    for (int i = 0; i < write.totalRead.Count; i++)
                    {
                        string tmpInString = write.totalRead[i];

                        if (tmpInString.Length > 0)
                        {
                            NetInfo recvInfo = new NetInfo();
                            recvInfo.MyReadString(tmpInString);

                            // Packets are handled on this worker thread, not on the UI thread.
                            do_OneReceiveMSGData(recvInfo);

                        }
                    }

                    write.ClearList();
                }

                write.existDealThread = false;
            }
            catch (ZDException eod)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, eod.TargetSite + eod.Message + eod.StackTrace + eod.ToString());
            }
            catch (Exception ecp_md) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ecp_md.TargetSite + ecp_md.Message + ecp_md.StackTrace + ecp_md.ToString()); }
        }
        #endregion

        private void do_ReceiveLoginData(NetInfo obj)
        {
            try
            {
                // Any non-success result lets the login window start a new attempt by clearing
                // ongoingLogin.
                if (login != null && !obj.errorCode.Equals(ErrorCode.SUCCESS))
                {
                    login.ongoingLogin = false;
                }

                // The four error codes follow one pattern. With a login window open, the message
                // goes there. Otherwise, on the UI thread, it goes to the owned connect window and
                // the connection is marked failed.
                if (obj.errorCode.Equals(ErrorCode.ERR_LOGIN_0001))
                {
                    // Codes 0001 and 0002 use the login window's text-box callback, while 0003 and
                    // 0004 show a message box on its thread.
                    if (login != null)
                        login.Dispatcher.Invoke(login.setreceivetextboxcallback, ErrorCode.ERR_LOGIN_0001_MSG);
                    else
                    {
                        // With no login window this is a relogin on an existing session, handled
                        // on the UI thread because it touches owned windows.
                        this.Dispatcher.Invoke(delegate
                        {
                            // The connect window is found by its exact title text. If none is
                            // open, no message is shown, but the steps below still run.
                            if (this.OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < this.OwnedWindows.Count; i++)
                                {
                                    if (this.OwnedWindows[i].Title == "连接交易服务器")
                                    {
                                        (this.OwnedWindows[i] as ConnectFrontWin).showErrorMsg(ErrorCode.ERR_LOGIN_0001_MSG);
                                        break;
                                    }
                                }
                            }

                            // do_connect_Fail is called only when the connection object still
                            // reports an OK status.
                            if (frontServerConnectionObj != null && frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                            {
                                frontServerConnectionObj.do_connect_Fail();
                            }
                            // do_endLoadData runs after the message for each of the four failure
                            // codes.
                            do_endLoadData();
                        });
                    }
                }
                else if (obj.errorCode.Equals(ErrorCode.ERR_LOGIN_0002))
                {
                    if (login != null)
                        login.Dispatcher.Invoke(login.setreceivetextboxcallback, ErrorCode.ERR_LOGIN_0002_MSG);
                    else
                    {
                        this.Dispatcher.Invoke(delegate
                        {
                            if (this.OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < this.OwnedWindows.Count; i++)
                                {
                                    if (this.OwnedWindows[i].Title == "连接交易服务器")
                                    {
                                        (this.OwnedWindows[i] as ConnectFrontWin).showErrorMsg(ErrorCode.ERR_LOGIN_0002_MSG);
                                        break;
                                    }
                                }
                            }

                            if (frontServerConnectionObj != null && frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                            {
                                frontServerConnectionObj.do_connect_Fail();
                            }
                            do_endLoadData();
                        });
                    }
                }
                else if (obj.errorCode.Equals(ErrorCode.ERR_LOGIN_0003))
                {
                    // Unlike 0001 and 0002, this code is shown as a message box on the login
                    // window's thread, not in its text box.
                    if (login != null)
                        login.Dispatcher.Invoke(delegate
                        {
                            System.Windows.Forms.MessageBox.Show(ErrorCode.ERR_LOGIN_0003_MSG);
                        });
                    else
                    {
                        this.Dispatcher.Invoke(delegate
                        {
                            if (this.OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < this.OwnedWindows.Count; i++)
                                {
                                    if (this.OwnedWindows[i].Title == "连接交易服务器")
                                    {
                                        (this.OwnedWindows[i] as ConnectFrontWin).showErrorMsg(ErrorCode.ERR_LOGIN_0003_MSG);
                                        break;
                                    }
                                }
                            }

                            if (frontServerConnectionObj != null && frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                            {
                                frontServerConnectionObj.do_connect_Fail();
                            }
                            do_endLoadData();
                        });
                    }
                }
                else if (obj.errorCode.Equals(ErrorCode.ERR_LOGIN_0004))
                {
                    if (login != null)
                        login.Dispatcher.Invoke(delegate
                        {
                            System.Windows.Forms.MessageBox.Show(ErrorCode.ERR_LOGIN_0004_MSG);
                        });
                    else
                    {
                        this.Dispatcher.Invoke(delegate
                        {
                            if (this.OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < this.OwnedWindows.Count; i++)
                                {
                                    if (this.OwnedWindows[i].Title == "连接交易服务器")
                                    {
                                        (this.OwnedWindows[i] as ConnectFrontWin).showErrorMsg(ErrorCode.ERR_LOGIN_0004_MSG);
                                        break;
                                    }
                                }
                            }

                            if (frontServerConnectionObj != null && frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                            {
                                frontServerConnectionObj.do_connect_Fail();
                            }
                            do_endLoadData();
                        });
                    }
                }
                else if (obj.errorCode.Equals(ErrorCode.SUCCESS))
                {
                    // Error codes other than SUCCESS and the four above get no handling beyond
                    // clearing ongoingLogin.
                    isUserFrozenFlag = false;

                    if (login != null)
                    {
                        //分离登陆返回字符串
                        loginInfoList = CommonFunction.CommonFunction.ObjectListFromString<LoginResponseInfo>(LoginResponseInfo.MyPropToString(), obj.infoT);

                        // loginInfoList is expected to hold at least one entry. If the certificate
                        // check fails, the login text is cleared and none of the user setup below
                        // runs.
                        if (!ChkSecurityCertificate(loginInfoList[0], obj))
                        {
                            if (login != null)
                            {
                                login.ongoingLogin = false;
                                login.Dispatcher.Invoke(login.setreceivetextboxcallback, "");
                            }
                            return;
                        }

                        // The bank name and account number are taken from the response's
                        // exchangeCode and accountNo fields.
                        this.currentUserBankName = obj.exchangeCode;
                        this.currentUserBankAccountNo = obj.accountNo;
                        setCurrentUserInfo();
                        saveLocalUser();

                        // Each user has a config folder, and it is created on first login.
                        if (Directory.Exists(selfSetting + @"\config\" + currentUser) == false)
                        {
                            Directory.CreateDirectory(selfSetting + @"\config\" + currentUser);
                        }
                        // These paths are set only on this path, and the contract read and save
                        // methods depend on them.
                        HeYueSelectedListFile = selfSetting + @"\config\" + currentUser + @"\list_heyue_selected.cfg";
                        HeYueSelectedListFile2 = selfSetting + @"\config\" + currentUser + @"\list_heyue_selected2.cfg";
                        HeYueSelectedListFile3 = selfSetting + @"\config\" + currentUser + @"\list_heyue_selected3.cfg";

                        this.Dispatcher.Invoke(delegate
                        {

                            // do_LoginSuccess is called through this window's Dispatcher, after
                            // the user files are set up.
                            login.do_LoginSuccess();
                        });
                    }
                    else
                    {

                        // A successful relogin without a login window only closes the connect
                        // window, found by its title.
                        this.Dispatcher.Invoke(delegate
                        {
                            if (this.OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < this.OwnedWindows.Count; i++)
                                {
                                    if (this.OwnedWindows[i].Title == "连接交易服务器")
                                    {
                                        (this.OwnedWindows[i] as ConnectFrontWin).Close();
                                        break;
                                    }
                                }
                            }
                        });

                        // The flag is cleared before loadTradeData, so trade data is reloaded once
                        // per flagged relogin.
                        if (this.needReloadTradeData)
                        {
                            this.needReloadTradeData = false;
                            loadTradeData();
                        }
                    }
                }
            }
            catch (ZDException eod)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, eod.TargetSite + eod.Message + eod.StackTrace + eod.ToString());
            }
            catch (Exception ecp_md) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ecp_md.TargetSite + ecp_md.Message + ecp_md.StackTrace + ecp_md.ToString()); }
        }

        /// <summary>
        /// 密码修改后3个月提示修改密码
        /// </summary>
        public void NoticeModifyPwd()
        {
            try
            {
                // The reminder appears only when noticeModifyPasswordFlag is set, and this method
                // does not change the flag.
                if (noticeModifyPasswordFlag)
                {
                    NoticeModifyPwdReal();
                }
            }
            catch (Exception e) { logException(e); }
        }

        public void NoticeModifyPwdReal()
        {
            try
            {
                string message = "为账户安全，请每3个月修改1次密码！\n是否3个月之后再提示？";
                string title = "密码修改提示";

                // The login window stops being topmost while the message box is shown. It is set
                // back to topmost afterwards, whatever its state was before.
                if(login!=null)
                    login.Topmost = false;
                System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(message, title, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                if (dr == System.Windows.Forms.DialogResult.Yes)
                {

                    // Only Yes sends a request, and No sends nothing.
                    NetInfo request_send = new NetInfo();
    
                    ModifyClientPWS modifyClientPWS = new ModifyClientPWS();
    
                    string clientStr = this.loginInfoList[0].userId;
    
                    request_send.code = CommandCode.MODIFYPW;
    
                    request_send.accountNo = this.loginInfoList[0].accountNo;
    
                    modifyClientPWS.userCode = clientStr;
                    modifyClientPWS.oldPws = this.loginInfoList[0].loginPwd;
    
                    // The old and new passwords are both the stored login password, so the request
                    // does not change the password text.
                    modifyClientPWS.newPws = this.loginInfoList[0].loginPwd;   

                    request_send.infoT = modifyClientPWS.MyToString();
                    
                    // The request goes out through SendData with the MODIFYPW code and the account
                    // and user id from the first login entry.
                    SendData(request_send);
                }
                if(login!=null)
                    login.Topmost = true;
            }
            catch (Exception e) { logException(e); }
        }

        public bool checkLocalUser(string user)
        {
            try
            {
                // The file is data\tmpUser.txt under the current directory and holds one user name
                // per record.
                string localTmpUserFile = CommonClassLib.CommonFunction.getCurrentDir() + @"\data\" + @"tmpUser.txt";

                //如果已经没有重复登陆的用户了，就直接删除文件即可
                if (!isMultRunCheck())
                {
                    // When isMultRunCheck returns false, the file is deleted and every user counts
                    // as not logged in.
                    if (File.Exists(localTmpUserFile))
                    {
                        File.Delete(localTmpUserFile);
                    }
                    return false;
                }


                List<string> localUserList = new List<string>();
                // The check succeeds only on an exact, case-sensitive match with a record. A
                // missing file means false.
                if (File.Exists(localTmpUserFile))
                {
                    string[] records = Utils.getFileContent(localTmpUserFile);
                    foreach (string item in records)
                    {
                        if (item == user)
                            return true;
                    }
                }
                return false;
            }
            catch (Exception e) { logException(e); return false; }
        }

        public void saveLocalUser()
        {
            try
            {
                // Nothing is written when no user is set.
                if (currentUser.isNull())
                    return;

                string localTmpUserFile = CommonClassLib.CommonFunction.getCurrentDir() + @"\data\" + @"tmpUser.txt";

                List<string> localUserList = new List<string>();
                if (File.Exists(localTmpUserFile))
                {
                    string[] records = Utils.getFileContent(localTmpUserFile);
                    foreach (string item in records)
                    {
                        // Earlier copies of the current user are dropped so the name appears once,
                        // at the end of the list.
                        if (item != currentUser)
                        {
                            localUserList.Add(item);
                        }
                    }
                }
                localUserList.Add(currentUser);
                // The file is rewritten in full, and it is created if it did not exist.
                Utils.saveFileContent(localTmpUserFile, localUserList);
            }
            catch (Exception e) { logException(e);  }
        }

        public void delLocalUser()
        {
            try
            {
                // When no user is set, or the file is missing, the file is left alone.
                if (currentUser.isNull())
                    return;

                string localTmpUserFile = CommonClassLib.CommonFunction.getCurrentDir() + @"\data\" + @"tmpUser.txt";

                List<string> localUserList = new List<string>();
                if (File.Exists(localTmpUserFile))
                {
                    string[] records = Utils.getFileContent(localTmpUserFile);
                    foreach (string item in records)
                    {
                        // Every record equal to the current user is removed, and the other records
                        // keep their order.
                        if (item != currentUser)
                        {
                            localUserList.Add(item);
                        }
                    }

                    //如果列表为空，则删除文件
                    if (localUserList.Count > 0)
                    {
                        Utils.saveFileContent(localTmpUserFile, localUserList);
                    }
                    else
                    {
                        // When the last user is removed, the file is deleted instead of being left
                        // empty.
                        File.Delete(localTmpUserFile);
                    }
                }
            }
            catch (Exception e) { logException(e); }
        }

    }
}
