/*
 * Holds a user id and password as two settable string properties, with no checks.
 */
namespace CybeRa.bean
{
    public class UserInfo
    {

        public string userId { get; set; }

        public string userPwd { get; set; }
        
    }
}
