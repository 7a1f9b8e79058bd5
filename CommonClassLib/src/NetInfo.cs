using System;
using System.Text;

namespace CommonClassLib
{
    /// <summary>
    /// 网络报文：所有请求和应答都装在 NetInfo 里收发，具体内容放在 infoT 里
    /// </summary>
    [Serializable]
    public class NetInfo : NetParent
    {
        /// <summary>
        /// 指令代码，见 CommandCode
        /// </summary>
        public string code = "";
        /// <summary>
        /// 资金账号
        /// </summary>
        public string accountNo = "";
        /// <summary>
        /// 客户代码
        /// </summary>
        public string clientNo = "";
        /// <summary>
        /// 系统号（客户端发送时为本机MAC地址）
        /// </summary>
        public string systemCode = "";
        /// <summary>
        /// 本地号
        /// </summary>
        public string localSystemCode = "";
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string exchangeCode = "";
        /// <summary>
        /// 错误代码，见 ErrorCode
        /// </summary>
        public string errorCode = "";
        /// <summary>
        /// 错误信息
        /// </summary>
        public string errorMsg = "";
        /// <summary>
        /// 附加标识（如结算数据的种类名、行情请求的类型）
        /// </summary>
        public string todayCanUse = "";
        /// <summary>
        /// 是否压缩："2" 时 infoT 以 gzip 压缩后的 Base64 传送
        /// </summary>
        public string compress = "";
        /// <summary>
        /// 报文内容，一般是某个消息类的 MyToString()
        /// </summary>
        public string infoT = "";

        /// <summary>
        /// infoT 放在最后，它本身可以带 '@'
        /// </summary>
        public override string MyToString()
        {
            string info = infoT;
            if ("2".Equals(compress) && !String.IsNullOrEmpty(info))
            {
                info = ZipWrapper.Compress(info);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(code).Append('@').Append(accountNo).Append('@').Append(clientNo).Append('@')
                .Append(systemCode).Append('@').Append(localSystemCode).Append('@').Append(exchangeCode).Append('@')
                .Append(errorCode).Append('@').Append(errorMsg).Append('@').Append(todayCanUse).Append('@')
                .Append(compress).Append('@').Append(info);
            return sb.ToString();
        }
        /// <summary>
        /// 前10个字段按 '@' 切开，其余全部是 infoT；少于11段时抛出 IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] tStr = temp.Split(new char[] { '@' }, 11);
            code = tStr[0];
            accountNo = tStr[1];
            clientNo = tStr[2];
            systemCode = tStr[3];
            localSystemCode = tStr[4];
            exchangeCode = tStr[5];
            errorCode = tStr[6];
            errorMsg = tStr[7];
            todayCanUse = tStr[8];
            compress = tStr[9];
            infoT = tStr[10];
            if ("2".Equals(compress) && !String.IsNullOrEmpty(infoT))
            {
                infoT = ZipWrapper.Decompress(infoT);
            }
        }
        public static string MyPropToString()
        {
            return "code@accountNo@clientNo@systemCode@localSystemCode@exchangeCode@errorCode@errorMsg@todayCanUse@compress@infoT";
        }
    }
}
