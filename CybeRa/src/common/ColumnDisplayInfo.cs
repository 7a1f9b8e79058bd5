/*
 * Describes how one list column is shown, parsed from one comma-separated configuration line by
 * MyReadString. name simply mirrors field, and display is true only for the exact text "1".
 */
namespace CybeRa.common
{
    /// <summary>
    /// 列表列的显示设置(列显示、列序、列宽配置文件的一行)
    /// </summary>
    public class ColumnDisplayInfo
    {
        //列名
        public string name { get; set; }

        //是否显示
        public bool display { get; set; }

        //对齐方式
        public string duiqi { get; set; }

        //列宽
        public string width { get; set; }

        //显示顺序
        public string shunxu { get; set; }

        //绑定的数据字段(列名)
        public string field { get; set; }

        //中文列标题
        public string name_zh_CN { get; set; }

        //是否显示，"1"为显示
        public string displayStr { get; set; }

        /// <summary>
        /// 读取配置文件的一行：字段,中文列标题,是否显示,对齐方式,列宽,显示顺序(逗号分隔，缺少的项为空)
        /// </summary>
        public void MyReadString(string temp)
        {
            // A null line is treated as empty, which splits into one empty item, so every field
            // ends as an empty string. For example, "price,Price, 1" yields field "price",
            // displayStr "1" and display true.
            string[] parm = (temp ?? "").Split(',');
            field = parm.Length > 0 ? parm[0].Trim() : "";
            name = field;
            name_zh_CN = parm.Length > 1 ? parm[1].Trim() : "";
            displayStr = parm.Length > 2 ? parm[2].Trim() : "";
            display = displayStr == "1";
            duiqi = parm.Length > 3 ? parm[3].Trim() : "";
            width = parm.Length > 4 ? parm[4].Trim() : "";
            shunxu = parm.Length > 5 ? parm[5].Trim() : "";
        }
    }
}
