/*
 * Follows one order through its reply messages, using latestStatus as a forward-only stage
 * counter: 0 initial, 1 request recorded, 2 system reply, 3 order accepted, 4 partly filled, 6
 * finished. Each message property stores its value, raises PropertyChanged and then calls
 * dealTradeData, which runs every stage handler in a fixed order. A message that arrives before
 * its stage is therefore kept and handled later, and several waiting stages can advance in one
 * call. Processed messages are passed to main, which must be assigned before the system reply
 * arrives.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CybeRa.bean
{
    public class Trade : INotifyPropertyChanged
    {
        public MainWindow main;

        private CommonClassLib.NetInfo askInfo;
        private CommonClassLib.NetInfo systemInfo;
        private CommonClassLib.NetInfo orderedInfo;
        private List<CommonClassLib.NetInfo> filledInfoList;
        private CommonClassLib.NetInfo canceledInfo;
        private CommonClassLib.NetInfo errorInfo;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Order matters here. Ask, system and ordered run before fills, so a single call can
        /// accept an order and consume its waiting fills. Fills run before cancel and cancel before
        /// error, so when several are stored, the first to reach stage 6 wins and the others are
        /// left unhandled.
        /// </summary>
        private void dealTradeData()
        {
            //将各种消息的先后顺序控制起来，委托之前的正向是单方向的，无回退流程，之后的回退就是回退了。
            do_askData();
            do_systemData();
            do_orderedData();
            do_filledData();
            do_canceledData();
            do_ErrorData();
        }

        /// <summary>
        /// Only the handlers below change it in this class, and none of them moves it backward.
        /// </summary>
        public int latestStatus = 0;
        public CommonClassLib.NetInfo AskInfo
        {
            get { return askInfo; }
            set
            {
                // Setting the property to the same reference skips everything, so replaying an
                // identical object does not re-run the stages.
                if (askInfo != value)
                {
                    askInfo = value;
                    OnPropertyChanged("AskInfo");
                    dealTradeData();
                }
            }
        }

        private void do_askData()
        {
            if (latestStatus == 0)//初始状态
            {
                if (AskInfo != null)
                {
                    localSystemNo = AskInfo.localSystemCode;
                    latestStatus = 1;
                }
            }
        }

        public CommonClassLib.NetInfo SystemInfo
        {
            get { return systemInfo; }
            set
            {
                if (systemInfo != value)
                {
                    systemInfo = value;
                    OnPropertyChanged("SystemInfo");
                    dealTradeData();
                }
            }
        }
        private void do_systemData()
        {
            if (latestStatus == 1)//请求发送成功
            {
                if (SystemInfo != null)
                {
                    main.DealOrderAndFilledData(SystemInfo);
                    systemNo = SystemInfo.systemCode;
                    latestStatus = 2;
                }
            }
        }

        public CommonClassLib.NetInfo OrderedInfo
        {
            get { return orderedInfo; }
            set
            {
                if (orderedInfo != value)
                {
                    orderedInfo = value;
                    OnPropertyChanged("OrderedInfo");
                    dealTradeData();
                }
            }
        }
        private void do_orderedData()
        {
            if (latestStatus == 2)//报盘成功
            {
                if (OrderedInfo != null)
                {
                    main.DealOrderAndFilledData(OrderedInfo);
                    // The reply body infoT is parsed into an OrderResponseInfo to take the order
                    // number and the ordered quantity, which later fills are counted against.
                    CommonClassLib.OrderResponseInfo responseInfo = new CommonClassLib.OrderResponseInfo();
                    responseInfo.MyReadString(OrderedInfo.infoT);
                    orderNo = responseInfo.orderNo;
                    orderNumber = common.Utils.PaseInt(responseInfo.orderNumber);
                    latestStatus = 3;
                }
            }
        }

        //委托成交数据量相对来说比较大，因为可能会有连续的成交回报
        public List<CommonClassLib.NetInfo> FilledInfoList
        {
            get { return filledInfoList; }
            set
            {
                if (filledInfoList != value)
                {
                    filledInfoList = value;
                    OnPropertyChanged("FilledInfoList");
                    dealTradeData();
                }
            }
        }
        /// <summary>
        /// Appending in place does not pass through the FilledInfoList setter, so dealTradeData is
        /// called explicitly. When the list is first created, the setter already runs one pass over
        /// an empty list, which has no effect.
        /// </summary>
        public void addFilledData(CommonClassLib.NetInfo obj)
        {
            if (FilledInfoList == null)
            {
                FilledInfoList = new List<CommonClassLib.NetInfo>();
            }
            FilledInfoList.Add(obj);
            dealTradeData();
        }
        /// <summary>
        /// Index of the next fill not yet handled. Fills before it have already been added to
        /// okNumber and passed to main, so each fill is counted once.
        /// </summary>
        int filledNumber = 0;
        private void do_filledData()
        {
            if (latestStatus == 3 || latestStatus == 4)//已报盘或者已成交
            {
                // All stored fills are consumed in one pass, so fills stored before acceptance are
                // taken together once the order is accepted.
                while (latestStatus != 6 && FilledInfoList != null && FilledInfoList.Count > filledNumber)
                {
                    CommonClassLib.FilledResponseInfo filledInfo = new CommonClassLib.FilledResponseInfo();
                    filledInfo.MyReadString(FilledInfoList[filledNumber].infoT);
                    okNumber += common.Utils.PaseInt(filledInfo.filledNumber);
                    main.DealOrderAndFilledData(FilledInfoList[filledNumber]);
                    filledNumber++;
                    // Example: with orderNumber 10 and fills of 4 and 6, okNumber becomes 4 and
                    // the stage 4, then 10 and the stage 6. Any further fill stays in the list
                    // unprocessed because the loop stops at stage 6.
                    if (okNumber < orderNumber)
                    {
                        latestStatus = 4;
                    }
                    else
                    {
                        latestStatus = 6;
                    }
                }
            }
        }

        public CommonClassLib.NetInfo CanceledInfo
        {
            get { return canceledInfo; }
            set
            {
                if (canceledInfo != value)
                {
                    canceledInfo = value;
                    OnPropertyChanged("CanceledInfo");
                    dealTradeData();
                }
            }
        }
        private void do_canceledData()
        {
            if (latestStatus == 3 || latestStatus == 4)
            {
                // A cancel that arrives before the order is accepted waits in CanceledInfo until
                // stage 3, and is then handled by the same pass.
                if (CanceledInfo != null)
                {
                    main.DealOrderAndFilledData(CanceledInfo);
                    latestStatus = 6;
                }
            }
        }

        public CommonClassLib.NetInfo ErrorInfo
        {
            get { return errorInfo; }
            set
            {
                if (errorInfo != value)
                {
                    errorInfo = value;
                    OnPropertyChanged("ErrorInfo");
                    dealTradeData();
                }
            }
        }
        private void do_ErrorData()
        {
            // Errors are taken from stage 2 to 4, one stage earlier than cancels. Unlike the other
            // handlers, this one reports through main.do_ErrorData.
            if (latestStatus == 2 || latestStatus == 3 || latestStatus == 4)
            {
                if (ErrorInfo != null)
                {
                    main.do_ErrorData(ErrorInfo);
                    latestStatus = 6;
                }
            }
        }
        
        //传输唯一性验证
        public string localSystemNo = "";
        /// <summary>
        /// These identifiers are written as stages 1, 2 and 3 are reached; orderNumber and okNumber
        /// hold the ordered and the filled quantity.
        /// </summary>
        public string systemNo = "";
        public string orderNo = "";
        public int orderNumber = 0;
        public int okNumber = 0;
    }
}
