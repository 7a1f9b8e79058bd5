/*
 * Declares a SettleCover subclass whose only member is an empty constructor.
 */
namespace CommonClassLib
{
    //期权期货持仓类型
    public class SettleUnExpiredCover:SettleCover
    {
        public SettleUnExpiredCover()
        {
            
        }
    }
    
}
