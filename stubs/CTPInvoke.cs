// Stand-in for CTPInvoke, the CTP trading-API invoke library: only the two types the program
// names (ChinaLib derives from CommunicationServer and returns an EventTrigger).
namespace CTPInvoke
{
    /// <summary>
    /// 通讯服务端：库经由它回调客户端，程序不经它调用任何成员。
    /// </summary>
    public interface CommunicationServer
    {
    }

    /// <summary>
    /// 事件触发器。
    /// </summary>
    public class EventTrigger
    {
    }
}
