using System;

namespace CommonClassLib
{
    /// <summary>
    /// 一次警报的记录：存放在警报历史文件里，每次一行，以','分隔
    /// </summary>
    public class AlarmHistory
    {
        /// <summary>
        /// 警报名称
        /// </summary>
        public string alarmName = "";
        /// <summary>
        /// 合约代码
        /// </summary>
        public string alarmContractNo = "";
        /// <summary>
        /// 合约名称
        /// </summary>
        public string alarmContractName = "";
        /// <summary>
        /// 警报时的价格
        /// </summary>
        public string alarmPrice = "";
        /// <summary>
        /// 警报原因（资源键 alarmReason1-4）
        /// </summary>
        public string alarmReason = "";
        /// <summary>
        /// 警报时间
        /// </summary>
        public string alarmTime = "";
        /// <summary>
        /// 昨结算
        /// </summary>
        public string alarmOldCLose = "";
    }
}
