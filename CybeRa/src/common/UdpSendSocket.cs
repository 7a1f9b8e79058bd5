namespace CybeRa.common
{
    /// <summary>
    /// 行情数据接收的UDP套接字(MainWindow.marketDataReceiveSocket)；现行程序不再通过它收行情，
    /// 行情走TcpConnectionObj。
    /// </summary>
    public class UdpSendSocket
    {
    }
}
