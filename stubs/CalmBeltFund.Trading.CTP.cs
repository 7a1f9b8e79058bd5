// Stand-in for the CTP futures market-data API (CalmBeltFund.Trading.CTP), the .NET wrapper of
// the exchange front's native library. The front server cannot be reached here: requests return,
// no connection is made and no exchange answer is raised, so the program stays not logged in.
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
}
