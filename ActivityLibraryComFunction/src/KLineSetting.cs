using System;

namespace ActivityLibraryComFunction
{
    /// <summary>
    /// 布局文件里K线窗口的显示设置，未设置的项为null
    /// </summary>
    public class KLineSetting
    {
        public string xyMain;       //主图坐标类型
        public string isMaVisable;  //是否显示均线
        /// <summary>
        /// Periods are kept as strings, one entry per average line.
        /// </summary>
        public string[] ma;         //均线周期
        public string viewsCount;   //副图个数
        /// <summary>
        /// Entries are per sub-chart, matched to viewsCount.
        /// </summary>
        public string[] viewIndex;  //副图指标
    }
}
