/*
 * Translates contract codes between the zd form and the upper form, in both directions, using
 * static dictionaries shared by the whole process. initCommuSvrSecurity has to run first: it reads
 * a mapping file into upper2ZDDict and zd2UpperDict, one CodeBean per product. The two lookup
 * methods then parse a contract code by its shape (LME three-month, spread, option or future),
 * take the product entry and build a per-contract CodeBean. They cache that bean in
 * upper2ZDDetailDict and zd2UpperDetailDict. resetSessionPhase and setT1Session later change the
 * session flag on those cached beans under the same lock.
 */
using System;
using System.Collections.Generic;

namespace CommonClassLib.ContractTransfer
{
    /// <summary>
    /// One mapping record. Config entries fill only the exchange and product fields, plus
    /// spreadSpecialOrder when their line ends in 'S'; beans built by the lookups also carry the
    /// contract dates and the full zdCode. isT_Session starts at 3, a value neither
    /// resetSessionPhase nor setT1Session ever changes, since they only move 1 to 0 and 0 to 1.
    /// </summary>
    public class CodeBean
    {
        //上手的合约信息
        public string upperExchg;
        public string upperProduct;
        public string upperContractDate;

        //本系统的合约信息
        public string zdExchg;
        public string zdProduct;
        public string zdContractDate;
        public string zdCode; // 完整的本系统代码
        //是否价差订单
        public bool spreadSpecialOrder = false;
        // 服务器时间 数值
        public long systemTick = 0;
        // T+1 交易阶段
        public int isT_Session = 3;
        // T+1的阶段交易手数
        public int t1_TadeVol = 0;
        //T阶段 该商品的最后一条行情数据
        public string prvSessionOpen = null;
        public string prvSessionHigh = null;
        public string prvSessionLow = null;
    }

    /// <summary>
    /// Dictionary keys: upper2ZDDict uses upper exchange plus upper product. zd2UpperDict uses
    /// zdProduct, cut to start at its '#' when one appears after the first character.
    /// upper2ZDDetailDict uses upper product plus upper contract date, and zd2UpperDetailDict uses
    /// the full zdCode. The two product dictionaries are filled by initCommuSvrSecurity without
    /// taking myLock, so loading has to finish before lookups begin.
    /// </summary>
    public class CodeTransferTemplate
    {
        //存储每条对应信息-上手
        public static Dictionary<string, CodeBean> upper2ZDDict = new Dictionary<string, CodeBean>();
        //存储每条对应信息-本系统
        public static Dictionary<string, CodeBean> zd2UpperDict = new Dictionary<string, CodeBean>();

        //存储每条对应信息-上手
        public static Dictionary<string, CodeBean> upper2ZDDetailDict = new Dictionary<string, CodeBean>();
        //存储每条对应信息-本系统
        public static Dictionary<string, CodeBean> zd2UpperDetailDict = new Dictionary<string, CodeBean>();

        /// <summary>
        /// The lock guards the cache lookups, building entries and adding them.
        /// </summary>
        public static object myLock = new object();

        //根据本系统合约获取上手合约信息
        public static CodeBean getUpperCodeInfoByZDCode(string zdCode,string exchgCd)
        {
            // A cache hit returns the same CodeBean object on every call, so a caller that changes
            // it changes what later callers see.
            lock (myLock)
            {
                if (zd2UpperDetailDict.ContainsKey(zdCode))
                    return zd2UpperDetailDict[zdCode];
            }

            CodeBean code = null;
            // The check and the build take the lock in two separate blocks, so two threads can
            // both miss and both build the same code. The ContainsKey checks before each Add keep
            // the second thread from throwing, and the bean stored first is the one later cache
            // hits return.
            lock (myLock)
            {
                // The bean starts empty. If no branch finds a product entry, it comes back with
                // upperExchg unset and nothing is cached.
                code = new CodeBean();

                //LME
                if (exchgCd == "LME")
                {
                    // Only three-month codes are handled for LME. For example, "AB3M" looks up
                    // product "AB" and maps to upper date "3M"; any other LME code returns the
                    // empty bean.
                    if(zdCode.EndsWith("3M"))
                    {
                        string zdProduct = zdCode.Substring(0,zdCode.Length-2);
                        if(zd2UpperDict.ContainsKey(zdProduct))
                        {
                            CodeBean detail = zd2UpperDict[zdProduct];
                            code.upperExchg = detail.upperExchg;
                            code.upperProduct = detail.upperProduct;
                            code.upperContractDate = "3M";
                            code.zdExchg = detail.zdExchg;
                            code.zdProduct = detail.zdProduct;
                            code.zdContractDate = code.upperContractDate;
                            code.zdCode = zdCode;
                        }
                    }
                }
                else
                {
                    bool isCallOpt = false;
                    bool isPutOpt = false;
                    bool isSpreadOpt = false;
                    int pos = -1;

                    // The markers are tested in this order and must appear after the first
                    // character. pos stays -1 for a spread, and the spread branch does not use it.
                    if (zdCode.IndexOf("_S") > 0)
                        isSpreadOpt = true;
                    else if ((pos = zdCode.IndexOf("_C")) > 0)
                        isCallOpt = true;
                    else if ((pos = zdCode.IndexOf("_P")) > 0)
                        isPutOpt = true;

                    if (isSpreadOpt)
                    {
                        // A spread code ends in nine characters: a two-character year and month
                        // for each leg, with one character between the legs, as in "2406-2412".
                        // Everything before those nine characters is the product key, and a code
                        // shorter than nine throws ArgumentOutOfRangeException.
                        int len = zdCode.Length - 9;
                        string productCd = zdCode.Substring(0, len);

                        if (zd2UpperDict.ContainsKey(productCd))
                        {
                            CodeBean detail = zd2UpperDict[productCd];
                            // This trims the '?' from the shared config bean itself. The same
                            // object in upper2ZDDict therefore loses it too from this point on,
                            // while that dictionary's key still ends in '?'.
                            if(detail.upperProduct.EndsWith("?"))
                                detail.upperProduct = detail.upperProduct.Substring(0,detail.upperProduct.Length-1);
                            code.upperExchg = detail.upperExchg;
                            code.upperProduct = detail.upperProduct;
                            code.zdExchg = detail.zdExchg;
                            code.zdProduct = detail.zdProduct;
                            code.zdContractDate = zdCode.Substring(len);
                            code.zdCode = zdCode;
                            
                            String zdContractDate = code.zdContractDate;
                            // Worked example with zdContractDate "2406-2412". With
                            // spreadSpecialOrder set, the result is monthDict2["12"] + "24" +
                            // monthDict2["06"] + "24". Otherwise it is monthDict2["06"] + "24" +
                            // monthDict2["12"] + "24". A month missing from monthDict2 throws
                            // KeyNotFoundException.
                            if (detail.spreadSpecialOrder)
                                code.upperContractDate = CodeTransfer_MIRIVO.monthDict2[zdContractDate.Substring(7, 2)] + zdContractDate.Substring(5, 2) +
                                                         CodeTransfer_MIRIVO.monthDict2[zdContractDate.Substring(2, 2)] + zdContractDate.Substring(0, 2);
                            else
                            {
                                // This is a substring test on "SGXQ", so a zdExchg of "SGX"
                                // matches as well as "SGXQ". Matching exchanges get a '|' between
                                // the legs, and getZDCodeInfoByUpperCode reads 11-character spread
                                // dates by skipping one character between the legs.
                                if ("SGXQ".IndexOf(code.zdExchg) > -1)
                                    code.upperContractDate = CodeTransfer_MIRIVO.monthDict2[zdContractDate.Substring(2, 2)] + zdContractDate.Substring(0, 2) +
                                        "|" +
                                        CodeTransfer_MIRIVO.monthDict2[zdContractDate.Substring(7, 2)] + zdContractDate.Substring(5, 2);
                                else
                                code.upperContractDate = CodeTransfer_MIRIVO.monthDict2[zdContractDate.Substring(2, 2)] + zdContractDate.Substring(0, 2) +
                                                     CodeTransfer_MIRIVO.monthDict2[zdContractDate.Substring(7, 2)] + zdContractDate.Substring(5, 2);
                            }
                        }
                    }
                    else if (isCallOpt | isPutOpt)
                    {
                        // For an option, the product key is '#' plus the text before "_C" or "_P",
                        // matching the '#' keys initCommuSvrSecurity stores. zdProduct keeps the
                        // two-character marker.
                        string _zdCode = zdCode.Substring(0, pos);
                        string productCd = "#" + _zdCode;

                        if (zd2UpperDict.ContainsKey(productCd))
                        {
                            CodeBean detail = zd2UpperDict[productCd];
                            code.upperExchg = detail.upperExchg;
                            code.upperProduct = detail.upperProduct;
                            code.zdExchg = detail.zdExchg;
                            code.zdProduct = zdCode.Substring(0, pos + 2);
                            code.zdCode = zdCode;


                            // After the marker come a two-digit year, a two-digit month and the
                            // strike. For "AB_C2406100", pos is 2, yy is "24", MM is "06" and the
                            // strike is "100", so upperContractDate becomes monthDict2["06"] +
                            // "24100" + " C".
                            String MM = zdCode.Substring(pos + 4, 2);
                            String mm = CodeTransfer_MIRIVO.monthDict2[MM];
                            String yy = zdCode.Substring(pos + 2, 2);
                            String strPrice = zdCode.Substring(pos + 6);
                            String month_yy = mm + yy + strPrice;

                            if (isCallOpt)
                                code.upperContractDate = month_yy + " C";
                            else if (isPutOpt)
                                code.upperContractDate = month_yy + " P";
                        }
                    }
                    else
                    {
                        //期货转换
                        int len = zdCode.Length - 4;
                        // A future ends in yyMM. For example, "AB2406" gives product key "AB",
                        // zdContractDate "2406" and upperContractDate monthDict2["06"] + "24". A
                        // code shorter than four characters throws ArgumentOutOfRangeException.
                        string productCd = zdCode.Substring(0, len);

                        if (zd2UpperDict.ContainsKey(productCd))
                        {
                            CodeBean detail = zd2UpperDict[productCd];
                            code = new CodeBean();
                            code.upperExchg = detail.upperExchg;
                            code.upperProduct = detail.upperProduct;
                            code.zdExchg = detail.zdExchg;
                            code.zdProduct = detail.zdProduct;
                            code.zdContractDate = zdCode.Substring(len);
                            code.zdCode = zdCode;
                            code.upperContractDate = CodeTransfer_MIRIVO.monthDict2[zdCode.Substring(zdCode.Length - 2)] + zdCode.Substring(len, 2);
                        }
                    }
                }

                // A failed lookup is not cached, so the same unknown code is parsed again on every
                // call. Callers detect the failure by the empty upperExchg, not by a null result.
                if (String.IsNullOrEmpty(code.upperExchg))
                {
                    return code;
                }
                else
                {
                    // This key is the same concatenation that getZDCodeInfoByUpperCode builds from
                    // its productCd and upperContractNo. A code resolved here is therefore a cache
                    // hit in the reverse direction, as long as productCd equals upperProduct.
                    string key = code.upperProduct + code.upperContractDate;
                    if (!upper2ZDDetailDict.ContainsKey(key))
                        upper2ZDDetailDict.Add(key, code);

                    if (!zd2UpperDetailDict.ContainsKey(zdCode))
                        zd2UpperDetailDict.Add(zdCode, code);
                }
            }

            return code;
        }

        //根据上手合约获取本系统合约
        public static CodeBean getZDCodeInfoByUpperCode(string upperContractNo, string productCd,string exchgCd)
        {
            // Because both directions share upper2ZDDetailDict under this product-plus-contract
            // key, a contract already resolved from its zd code returns here without parsing.
            string key = productCd + upperContractNo;
            lock (myLock)
            {
                if (upper2ZDDetailDict.ContainsKey(key))
                    return upper2ZDDetailDict[key];
            }

            CodeBean code =null;
            // As in the other direction, the check and the build are separate lock blocks. The
            // ContainsKey checks before Add keep two concurrent builds from throwing.
            lock (myLock)
            {
                code = new CodeBean();

                //LME
                if(exchgCd=="LME")
                {
                    // Only "3M" is handled for LME. The product entry is found by exchange plus
                    // product code, and zdCode becomes zdProduct + "3M".
                    if(upperContractNo == "3M")
                    {
                        string key1 = exchgCd+productCd;
                        if(upper2ZDDict.ContainsKey(key1))
                        {
                            CodeBean detail = upper2ZDDict[key1];
                            code.upperExchg = detail.upperExchg;
                            code.upperProduct = detail.upperProduct;
                            code.upperContractDate = "3M";
                            code.zdExchg = detail.zdExchg;
                            code.zdProduct = detail.zdProduct;
                            code.zdContractDate = code.upperContractDate;
                            code.zdCode = code.zdProduct + code.zdContractDate;
                        }
                    }
                }
                else
                {
                    bool isCallOpt = false;
                    bool isPutOpt = false;

                    // The || short-circuits, so isPutOpt is tested only when the code does not end
                    // in " C". Option suffixes are checked before any length test, so a 10- or
                    // 11-character option code never reaches the spread branches.
                    if ((isCallOpt = upperContractNo.EndsWith(" C")) || (isPutOpt = upperContractNo.EndsWith(" P")))
                    {
                        string upper_Key = exchgCd + productCd;
                        if (upper2ZDDict.ContainsKey(upper_Key))
                        {
                            CodeBean detail = upper2ZDDict[upper_Key];
                            code.upperExchg = detail.upperExchg;
                            code.upperProduct = detail.upperProduct;
                            code.upperContractDate = upperContractNo;
                            code.zdExchg = detail.zdExchg;

                            // When zdProduct has no '#', IndexOf gives -1 and tmp is 0, so the
                            // whole product becomes the root.
                            int tmp = detail.zdProduct.IndexOf('#') + 1;
                            String rootCd = detail.zdProduct.Substring(tmp);

                            if (isCallOpt)
                                code.zdProduct = rootCd + "_C";
                            else if (isPutOpt)
                                code.zdProduct = rootCd + "_P";

                            // For "AAA24100 C", parts[0] is "AAA24100", so the strike is "100" and
                            // zdContractDate is "24" + monthDict["AAA"] + "100". This reverses the
                            // option branch of getUpperCodeInfoByZDCode.
                            string[] parts = upperContractNo.Split(' ');
                            // The upstream option date starts with a 3-letter month and a 2-digit
                            // year, for example "JUN24", giving year 24 followed by the mapped
                            // month; the strike that follows the year is kept.
                            code.zdContractDate = upperContractNo.Substring(3, 2) + CodeTransfer_MIRIVO.monthDict[upperContractNo.Substring(0, 3)] + parts[0].Substring(5);
                            code.zdCode = code.zdProduct + code.zdContractDate;
                        }
                    }
                    else
                    {
                        // Length alone selects spread parsing. Ten characters are two month-year
                        // legs back to back, with months at 0 and 5 and years at 3 and 8. For
                        // example, "AAA24BBB25" gives "24" + monthDict["AAA"] + "-" + "25" +
                        // monthDict["BBB"], with the legs swapped when spreadSpecialOrder is set.
                        if (upperContractNo.Length == 10)
                        {
                            string upper_Key = exchgCd + productCd;
                            // Unless productCd contains " S", the lookup key gets a trailing '?'.
                            // It then matches only a config entry whose upper product was written
                            // with that '?'.
                            if (productCd.IndexOf(" S") == -1)
                                upper_Key += "?";
                            if (upper2ZDDict.ContainsKey(upper_Key))
                            {
                                CodeBean detail = upper2ZDDict[upper_Key];
                                code.upperExchg = detail.upperExchg;
                                code.upperProduct = detail.upperProduct;
                                code.upperContractDate = upperContractNo;
                                code.zdExchg = detail.zdExchg;
                                code.zdProduct = detail.zdProduct;
                                if (detail.spreadSpecialOrder)
                                    code.zdContractDate = upperContractNo.Substring(8, 2) + CodeTransfer_MIRIVO.monthDict[upperContractNo.Substring(5, 3)] + "-" + upperContractNo.Substring(3, 2) + CodeTransfer_MIRIVO.monthDict[upperContractNo.Substring(0, 3)];
                                else
                                    code.zdContractDate = upperContractNo.Substring(3, 2) + CodeTransfer_MIRIVO.monthDict[upperContractNo.Substring(0, 3)] + "-" + upperContractNo.Substring(8, 2) + CodeTransfer_MIRIVO.monthDict[upperContractNo.Substring(5, 3)];

                                code.zdCode = code.zdProduct + code.zdContractDate;
                            }
                        }
                        else if (upperContractNo.Length == 11)
                        {
                            // The 11-character form has one separator character at index 5, so the
                            // second leg's month and year move to indexes 6 and 9. The '?' key
                            // rule is the same as for 10 characters.
                            string upper_Key = exchgCd + productCd;
                            if (productCd.IndexOf(" S") == -1)
                                upper_Key += "?";
                            
                            if (upper2ZDDict.ContainsKey(upper_Key))
                            {
                                CodeBean detail = upper2ZDDict[upper_Key];
                                code.upperExchg = detail.upperExchg;
                                code.upperProduct = detail.upperProduct;
                                code.upperContractDate = upperContractNo;
                                code.zdExchg = detail.zdExchg;
                                code.zdProduct = detail.zdProduct;
                                if (detail.spreadSpecialOrder)
                                    code.zdContractDate = upperContractNo.Substring(9, 2) + CodeTransfer_MIRIVO.monthDict[upperContractNo.Substring(6, 3)] + "-" + upperContractNo.Substring(3, 2) + CodeTransfer_MIRIVO.monthDict[upperContractNo.Substring(0, 3)];
                                else
                                    code.zdContractDate = upperContractNo.Substring(3, 2) + CodeTransfer_MIRIVO.monthDict[upperContractNo.Substring(0, 3)] + "-" + upperContractNo.Substring(9, 2) + CodeTransfer_MIRIVO.monthDict[upperContractNo.Substring(6, 3)];
                                code.zdCode = code.zdProduct + code.zdContractDate;
                            }
                        }
                        else
                        {
                            // Any other length is read as a future: the first three characters are
                            // the month and the rest is the year. For example, "AAA24" gives
                            // zdContractDate "24" + monthDict["AAA"]. A code shorter than three
                            // characters throws ArgumentOutOfRangeException.
                            string upper_Key = exchgCd + productCd;
                            if (upper2ZDDict.ContainsKey(upper_Key))
                            {
                                CodeBean detail = upper2ZDDict[upper_Key];
                                code.upperExchg = detail.upperExchg;
                                code.upperProduct = detail.upperProduct;
                                code.upperContractDate = upperContractNo;
                                code.zdExchg = detail.zdExchg;
                                code.zdProduct = detail.zdProduct;
                                code.zdContractDate = upperContractNo.Substring(3) +
                                                      CodeTransfer_MIRIVO.monthDict[upperContractNo.Substring(0, 3)];
                                code.zdCode = code.zdProduct + code.zdContractDate;
                            }
                        }
                    }
                }

                // Success is judged by zdExchg here, not by upperExchg as in the other direction.
                // An unmatched code returns the empty bean without caching it.
                if (String.IsNullOrEmpty(code.zdExchg))
                {
                    return code;
                }
                else
                {
                    if (!zd2UpperDetailDict.ContainsKey(code.zdCode))
                        zd2UpperDetailDict.Add(code.zdCode, code);

                    if (!upper2ZDDetailDict.ContainsKey(key))
                        upper2ZDDetailDict.Add(key, code);
                }
            }

            return code;
        }
        //解析寻找配置文件
        public static bool initCommuSvrSecurity(string fileName)
        {
            // Returns false only when the file does not exist; otherwise it loads the mapping
            // lines and returns true. Each line has the form
            // zdExchg,zdProduct:upperExchg,upperProduct with an optional third ':'-separated part.
            // Lines are read as ASCII, trimmed, and skipped when blank or starting with '#'.
            if (System.IO.File.Exists(fileName))
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(System.IO.File.Open(fileName, System.IO.FileMode.Open), System.Text.Encoding.ASCII))
                {
                    while (!reader.EndOfStream)
                    {
                        string str = reader.ReadLine().Trim();
                        if (str.Length > 0)
                        {
                            if (str.StartsWith("#"))
                            {
                                continue;
                            }
                            else
                            {
                                // A line without ':' or a side without ',' throws
                                // IndexOutOfRangeException here or just below. That stops the load
                                // with the earlier lines already added.
                                string[] strs = str.Split(':');
                                CodeBean code = new CodeBean();

                                #region 处理行情合约映射
                                string[] zdCodes = strs[0].Split(',');
                                string[] upperCodes = strs[1].Split(',');
                                code.zdExchg = zdCodes[0];
                                code.zdProduct = zdCodes[1];

                                code.upperExchg = upperCodes[0];
                                code.upperProduct = upperCodes[1];
                                // The flag is set only when there are exactly three parts and the
                                // third is 'S', ignoring case. A fourth part or any other text
                                // leaves it false.
                                if (strs.Length == 3 &&
                                    "S".Equals(strs[2], StringComparison.CurrentCultureIgnoreCase))
                                    code.spreadSpecialOrder = true;

                                // Dictionary.Add throws ArgumentException on a key seen before. A
                                // repeated upper exchange and product, or a second call to this
                                // method, therefore aborts loading at that line. The same CodeBean
                                // object goes into both product dictionaries.
                                upper2ZDDict.Add(upperCodes[0] + upperCodes[1], code);

                                // A '#' after the first character keys the entry by the text from
                                // '#' on, so "AB#CD" becomes "#CD". A zdProduct that starts with
                                // '#' is kept whole. Option products end up under '#'-prefixed
                                // keys either way, which is what the option branch looks up.
                                int tmp = code.zdProduct.IndexOf('#');
                                if (tmp > 0)
                                {
                                    zd2UpperDict.Add(code.zdProduct.Substring(tmp), code);
                                }
                                else
                                {
                                    zd2UpperDict.Add(code.zdProduct, code);
                                }
                                #endregion
                            }
                        }
                    }
                }

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Moves every cached contract at 1 back to 0, leaving beans at 0 or at the default 3
        /// alone. It walks upper2ZDDetailDict while setT1Session walks zd2UpperDetailDict. A bean
        /// reaches both only when both Adds succeeded at build time.
        /// </summary>
        public static void resetSessionPhase()
        {
            //清空所有旧的交易阶段信息
            lock (myLock)
            {
                foreach (CodeBean code in upper2ZDDetailDict.Values)
                {
                    //如果所属交易阶段正在进行之中，则接触盘条件
                    if (code.isT_Session == 1)
                        code.isT_Session = 0;
                }
            }
        }


        /// <summary>
        /// Sets to 1 every cached contract at 0 whose upperProduct equals productCd exactly. Beans
        /// still at the default 3 are never changed, so only beans moved to 0 by resetSessionPhase
        /// or by other code can be marked.
        /// </summary>
        public static void setT1Session(string productCd)
        {
            lock (myLock)
            {
                foreach (CodeBean code in zd2UpperDetailDict.Values)
                {
                    if (code.isT_Session == 0 && code.upperProduct == productCd)
                    {
                        code.isT_Session = 1;
                    }
                }
            }
        }
    }
}
