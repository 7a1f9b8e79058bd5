// Stand-in for the CTP futures API (CalmBeltFund.Trading.CTP), the .NET wrapper of the exchange
// front's native library: the market-data side (CTPMarketData) and the trading side (CTPTrader).
// The front server cannot be reached here: requests return, no connection is made and no exchange
// answer is raised, so the program stays not logged in.
using System;

namespace CalmBeltFund.Trading.CTP
{
    /// <summary>
    /// 前置机返回的应答信息：错误号（0为成功）和错误信息。
    /// </summary>
    public class CTPResponseInfo
    {
        public int ErrorID;

        public string Message;
    }

    /// <summary>
    /// 行情接口各应答事件的参数。
    /// </summary>
    public class CTPEventArgs : EventArgs
    {
        public CTPResponseInfo ResponseInfo;

        //查询应答的最后一条为true
        public bool IsLast;
    }

    /// <summary>
    /// 带应答数据的事件参数。
    /// </summary>
    public class CTPEventArgs<T> : CTPEventArgs
    {
        public T Value;
    }

    /// <summary>
    /// 深度行情。
    /// </summary>
    public struct CThostFtdcDepthMarketDataField
    {
        public string InstrumentID;
        public string UpdateTime;
        public double LastPrice;
        public double PreSettlementPrice;
        public double OpenPrice;
        public double HighestPrice;
        public double LowestPrice;
        public int Volume;
        public double OpenInterest;
        public double BidPrice1;
        public int BidVolume1;
        public double AskPrice1;
        public int AskVolume1;
    }

    /// <summary>
    /// 登录应答（程序只读其应答信息）。
    /// </summary>
    public struct CThostFtdcRspUserLoginField
    {
    }

    /// <summary>
    /// 客户端认证应答（程序只读其应答信息）。
    /// </summary>
    public struct CThostFtdcRspAuthenticateField
    {
    }

    /// <summary>
    /// 国内行情接口。前置机不可达，故不会连上，也不会发出任何应答事件，
    /// UserLogin 不会登录成功。
    /// </summary>
    public class CTPMarketData : IDisposable
    {
        public bool isConnect = false;

        public bool isLogin = false;

        public bool needLogin = false;

        public bool canLogin = false;

        public event EventHandler<CTPEventArgs> FrontConnectedResponse;

        public event EventHandler<CTPEventArgs> FrontDisconnectedResponse;

        public event EventHandler<CTPEventArgs> ErrorResponse;

        public event EventHandler<CTPEventArgs> HeartBeatWarningResponse;

        public event EventHandler<CTPEventArgs> UserLogoutResponse;

        public event EventHandler<CTPEventArgs<CThostFtdcRspAuthenticateField>> AuthenticateResponse;

        public event EventHandler<CTPEventArgs<CThostFtdcRspUserLoginField>> UserLoginResponse;

        public event EventHandler<CTPEventArgs<CThostFtdcDepthMarketDataField>> DepthMarketDataResponse;

        public bool IsLogin
        {
            get { return isLogin; }
        }

        /// <summary>
        /// needLogin 为 true 时连上后需登录；前置机不可达，连接不会建立。
        /// </summary>
        public void Connect(string[] frontAddresses, string brokerId, string userId, string password, bool needLogin)
        {
            // Only needLogin is kept. The addresses, broker, user and password are ignored, and
            // isConnect and isLogin stay false; the library instead connects to the given fronts.
            this.needLogin = needLogin;
        }

        /// <summary>
        /// 未连上前置机时登录请求不发出。
        /// </summary>
        public void UserLogin()
        {
        }

        public void SubscribeMarketData(string[] instrumentIDs)
        {
        }

        public void UnSubscribeMarketData(string[] instrumentIDs)
        {
        }

        public void Dispose()
        {
            isConnect = false;
            isLogin = false;
        }
    }

    /// <summary>
    /// 报单录入。
    /// </summary>
    public struct CThostFtdcInputOrderField
    {
        public string BrokerID;
        public string InvestorID;
        public string UserID;
        public string ExchangeID;
        public string InstrumentID;
        public string OrderRef;
        public char Direction;
        public string CombOffsetFlag;
        public string CombHedgeFlag;
        public int VolumeTotalOriginal;
        public char OrderPriceType;
        public double LimitPrice;
        public char TimeCondition;
    }

    /// <summary>
    /// 报单操作（撤单）。
    /// </summary>
    public struct CThostFtdcInputOrderActionField
    {
        public string BrokerID;
        public string InvestorID;
        public string ExchangeID;
        public string InstrumentID;
        public string OrderRef;
        public string OrderSysID;
        public char ActionFlag;
    }

    /// <summary>
    /// 报单回报。
    /// </summary>
    public struct CThostFtdcOrderField
    {
        public string InstrumentID;
        public string ExchangeID;
        public string OrderRef;
        public string OrderSysID;
        public char Direction;
        public string CombOffsetFlag;
        public double LimitPrice;
        public int VolumeTotalOriginal;
        public int VolumeTraded;
        public char OrderStatus;
        public char OrderSubmitStatus;
        public char OrderPriceType;
        public char TimeCondition;
        public string InsertDate;
        public string InsertTime;
    }

    /// <summary>
    /// 成交回报。
    /// </summary>
    public struct CThostFtdcTradeField
    {
        public string InstrumentID;
        public string ExchangeID;
        public string OrderRef;
        public string OrderSysID;
        public string TradeID;
        public char Direction;
        public char OffsetFlag;
        public double Price;
        public int Volume;
        public string TradeDate;
        public string TradeTime;
    }

    /// <summary>
    /// 投资者持仓。
    /// </summary>
    public struct CThostFtdcInvestorPositionField
    {
        public string InstrumentID;
        public char PosiDirection;
        public char PositionDate;
        public int YdPosition;
        public int Position;
        public int TodayPosition;
        public double OpenCost;
        public double PositionCost;
        public double UseMargin;
        public double FrozenMargin;
        public double Commission;
        public double CloseProfit;
        public double PositionProfit;
        public double PreSettlementPrice;
        public double SettlementPrice;
        public string TradingDay;
    }

    /// <summary>
    /// 资金账户。
    /// </summary>
    public struct CThostFtdcTradingAccountField
    {
        public string AccountID;
        public string TradingDay;
        public double PreBalance;
        public double Deposit;
        public double Withdraw;
        public double CloseProfit;
        public double PositionProfit;
        public double Commission;
        public double Balance;
        public double CurrMargin;
        public double FrozenMargin;
        public double FrozenCash;
        public double FrozenCommission;
        public double Available;
        public double WithdrawQuota;
    }

    /// <summary>
    /// 结算单（一段内容）。
    /// </summary>
    public struct CThostFtdcSettlementInfoField
    {
        public string Content;
    }

    /// <summary>
    /// 国内交易接口。前置机不可达，故不会连上，也不会发出任何应答或回报事件，
    /// UserLogin 不会登录成功，报单、撤单和查询请求都不发出。
    /// </summary>
    public class CTPTrader : IDisposable
    {
        public bool canLogin = false;

        private bool isConnect = false;

        private bool isLogin = false;

        public event EventHandler<CTPEventArgs> FrontConnectedResponse;

        public event EventHandler<CTPEventArgs> FrontDisconnectedResponse;

        public event EventHandler<CTPEventArgs> ErrorResponse;

        public event EventHandler<CTPEventArgs<CThostFtdcRspUserLoginField>> UserLoginResponse;

        public event EventHandler<CTPEventArgs<CThostFtdcOrderField>> OrderReturn;

        public event EventHandler<CTPEventArgs<CThostFtdcTradeField>> TradeReturn;

        public event EventHandler<CTPEventArgs<CThostFtdcInputOrderField>> OrderInsertResponse;

        public event EventHandler<CTPEventArgs<CThostFtdcInvestorPositionField>> InvestorPositionResponse;

        public event EventHandler<CTPEventArgs<CThostFtdcTradingAccountField>> TradingAccountResponse;

        public event EventHandler<CTPEventArgs<CThostFtdcSettlementInfoField>> SettlementInfoResponse;

        public bool IsConnect
        {
            get { return isConnect; }
        }

        public bool IsLogin
        {
            get { return isLogin; }
        }

        /// <summary>
        /// needLogin 为 true 时连上后需登录；前置机不可达，连接不会建立。
        /// </summary>
        public void Connect(string[] frontAddresses, string brokerId, string userId, string password, bool needLogin)
        {
        }

        /// <summary>
        /// 未连上前置机时登录请求不发出。
        /// </summary>
        public void UserLogin(string brokerId, string userId, string password)
        {
        }

        public void OrderInsert(CThostFtdcInputOrderField order)
        {
        }

        public void OrderAction(CThostFtdcInputOrderActionField action)
        {
        }

        public void QryInvestorPosition()
        {
        }

        public void QryTradingAccount()
        {
        }

        public void QrySettlementInfo()
        {
        }

        public void SettlementInfoConfirm()
        {
        }

        public void Dispose()
        {
            isConnect = false;
            isLogin = false;
        }
    }
}
