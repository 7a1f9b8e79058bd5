using System;

namespace CommonClassLib
{
    /// <summary>
    /// 价格警报设置：存放在警报设置文件里，每个警报一行，以','分隔
    /// </summary>
    public class AlarmInfo
    {
        /// <summary>
        /// 警报名称
        /// </summary>
        public string alarmName = "";
        /// <summary>
        /// 监听的合约，每个为 "合约代码\t合约名称"
        /// </summary>
        public string[] alarmContract;
        /// <summary>
        /// 价格上涨到
        /// </summary>
        public string alarmIncreasePrice = "";
        /// <summary>
        /// 价格下跌到
        /// </summary>
        public string alarmDropPrice = "";
        /// <summary>
        /// 涨幅(%)
        /// </summary>
        public string alarmIncreaseRange = "";
        /// <summary>
        /// 跌幅(%)
        /// </summary>
        public string alarmDropRange = "";
        /// <summary>
        /// 是否语音警报
        /// </summary>
        public bool isAlarmVoice;
        /// <summary>
        /// 语音文件
        /// </summary>
        public string alarmVoicePath = "";
        /// <summary>
        /// 警报是否锁定
        /// </summary>
        public bool isAlarmMoveable;
        /// <summary>
        /// 警报时间段
        /// </summary>
        public string alarmTime = "";
        /// <summary>
        /// 是否已经警报过
        /// </summary>
        public bool isAlarmed;
        /// <summary>
        /// 警报类型
        /// </summary>
        public string alarmType = "";
    }
}
