using System;
using System.Collections.Generic;

namespace CommonClassLib.ContractTransfer
{
    /// <summary>
    /// 上手合约月份的英文缩写与本系统两位月份的对照：上手为 "JUN24"，本系统为 "2406"
    /// </summary>
    public class CodeTransfer_MIRIVO
    {
        //上手月份 -> 本系统月份
        public static Dictionary<string, string> monthDict = new Dictionary<string, string>()
        {
            { "JAN", "01" }, { "FEB", "02" }, { "MAR", "03" }, { "APR", "04" }, { "MAY", "05" }, { "JUN", "06" },
            { "JUL", "07" }, { "AUG", "08" }, { "SEP", "09" }, { "OCT", "10" }, { "NOV", "11" }, { "DEC", "12" }
        };

        //本系统月份 -> 上手月份
        public static Dictionary<string, string> monthDict2 = new Dictionary<string, string>()
        {
            { "01", "JAN" }, { "02", "FEB" }, { "03", "MAR" }, { "04", "APR" }, { "05", "MAY" }, { "06", "JUN" },
            { "07", "JUL" }, { "08", "AUG" }, { "09", "SEP" }, { "10", "OCT" }, { "11", "NOV" }, { "12", "DEC" }
        };
    }
}
