namespace ExcelLib
{
    /// <summary>
    /// 客户端发来的一条记录(委托、成交、撤单、改单)
    /// </summary>
    public class ExcelInfo
    {
        public int InfoIndex;       //序号，每类记录各自从1开始
        /// <summary>
        /// RefreshData hands a record with -1 to Excel once and then stores the topic number here.
        /// </summary>
        public int TopicId = -1;    //对应的Excel主题，-1为还未对应
        public object InfoValue;    //InfoOrder、InfoFilled、InfoCancel或InfoModify
    }
}
