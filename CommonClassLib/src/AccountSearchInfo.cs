using System;

namespace CommonClassLib
{
    [Serializable]
    public class AccountSearchInfo : NetParent
    {
        public String userId { get; set; }
        public String accountNo { get; set; }
        public String tradePwd { get; set; }
        public override String MyToString()
        {
            String temp = userId + "@" + accountNo + "@" + tradePwd;
            return temp;
        }
        /// <summary>
        /// Exactly indexes 0 to 2 are read, so fewer than 3 parts throws; the password is last and
        /// keeps the rest of the text, '@' included.
        /// </summary>
        public override void MyReadString(String temp)
        {
            String[] tempArraty = temp.Split(new char[] { '@' }, 3);
            userId = tempArraty[0];
            accountNo = tempArraty[1];
            tradePwd = tempArraty[2];

        }
        public static String MyPropToString()
        {
            String temp = "userId@accountNo@tradePwd";
            return temp;
        }
    }
}
