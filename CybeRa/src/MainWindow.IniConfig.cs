/*
 * Reads and writes the main window's settings files and turns them into the settings objects and
 * controls the window uses. Display style settings are saved as one [ROWStyle] block of key=value
 * lines and loaded back by splitting each line on '='. Order settings live in the selfXiadanConfig
 * section-to-key dictionary: LoadXiaDanInfo makes sure a file backs it, LoadXiaDanInfoFromDic
 * copies it into xiadanInfo, and doXiaDanInfoLoaded then pushes xiadanInfo onto checkboxes, combo
 * boxes and the loss-limit fields. The IniReadValue overloads answer lookups from in-memory
 * dictionaries picked by file name. Each method catches and logs its own exceptions and falls back
 * to defaults, empty strings or skipped steps.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Resources;
using System.IO;
using System.Diagnostics;
using CybeRa.common;
using CommonFunction;
using WpfPicture;
using System.Management;
using CTPInvoke;
using System.Media;
using CommonClassLib;
using AuthCommon;
using System.Diagnostics.CodeAnalysis;
using ICSharpCode.SharpZipLib.Zip;
using AxAcroPDFLib;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {

        #region 保存行情配置文件

        /// <summary>
        /// 保存行情配置文件
        /// </summary>
        public void saveFengGeInfo( string fileName, FengGeInfo fenggeInfo )
        {
            // The whole file is built in memory before a single write. A null fenggeInfo therefore
            // throws on the first property read, before anything is written, and the exception
            // only reaches logException.
            try
            {
                // Each entry becomes one line of the file, in list order. LoadFengGeInfo does not
                // depend on that order, because it tests every line against every key.
                List<string> keyValue_datas = new List<string>();

                // This is the only section header written, and the other-list keys below go into
                // the same block. When the file is read back, this line has no '=', so it splits
                // into one element that matches no key and is skipped.
                keyValue_datas.Add("[ROWStyle]");
                // Values are appended by string concatenation, so a null property is written as an
                // empty value such as '行情列表字体='. The loader reads that back as an empty string,
                // not null.
                keyValue_datas.Add("行情列表字体=" + fenggeInfo.hangQing_Font_Name);
                keyValue_datas.Add("行情列表字形=" + fenggeInfo.hangQing_Font_Type);
                keyValue_datas.Add("行情列表字大小=" + fenggeInfo.hangQing_Font_Size);
                keyValue_datas.Add("行情列表表头字颜色=" + fenggeInfo.hangQing_Font_Color_Header);
                keyValue_datas.Add("行情列表数据字颜色=" + fenggeInfo.hangQing_Font_Color_Data);
                keyValue_datas.Add("行情列表表头背景颜色=" + fenggeInfo.hangQing_BackColor_Header);
                keyValue_datas.Add("行情列表数据背景颜色=" + fenggeInfo.hangQing_BackColor_Data);
                // A value that contains '=' is saved whole but does not survive a reload: the
                // loader keeps only the text between the first and second '='.
                keyValue_datas.Add("行情列表行高=" + fenggeInfo.hangQing_Line_Height);
                keyValue_datas.Add("行情列表数据上涨颜色=" + fenggeInfo.hangQing_Data_Color_Up);
                keyValue_datas.Add("行情列表数据下跌颜色=" + fenggeInfo.hangQing_Data_Color_Down);
                keyValue_datas.Add("行情列表数据变动颜色=" + fenggeInfo.hangQing_Data_Color_Change);
                keyValue_datas.Add("行情列表数据平盘颜色=" + fenggeInfo.hangQing_Data_Color_Same);
                keyValue_datas.Add("行情选中行边框颜色=" + fenggeInfo.hangQing_Selected_Border_Color);
                keyValue_datas.Add("行情选中行背景颜色=" + fenggeInfo.hangQing_Selected_Back_Color);
                // Every key written here must match, character for character, the string that
                // LoadFengGeInfo compares against. Renaming a key on only one side means the
                // setting is saved but never read back.
                keyValue_datas.Add("涨跌参照=" + fenggeInfo.hangQing_Data_Compare_Base);
                keyValue_datas.Add("变动文字高亮=" + fenggeInfo.hangQing_Change_Font_Light_Flag);
                keyValue_datas.Add("变动底色高亮=" + fenggeInfo.hangQing_Change_BackColor_Light_Flag);
                keyValue_datas.Add("买量卖量高亮=" + fenggeInfo.hangQing_Trade_Number_Light_Flag);

                // The other-list settings share the [ROWStyle] block with the quote-list ones, and
                // only the key prefix tells them apart.
                keyValue_datas.Add("其它列表字体=" + fenggeInfo.other_Font_Name);
                keyValue_datas.Add("其它列表字形=" + fenggeInfo.other_Font_Type);
                keyValue_datas.Add("其它列表字大小=" + fenggeInfo.other_Font_Size);
                keyValue_datas.Add("其它列表表头字颜色=" + fenggeInfo.other_Font_Color_Header);
                keyValue_datas.Add("其它列表数据字颜色=" + fenggeInfo.other_Font_Color_Data);
                keyValue_datas.Add("其它列表表头背景颜色=" + fenggeInfo.other_BackColor_Header);
                keyValue_datas.Add("其它列表数据背景颜色=" + fenggeInfo.other_BackColor_Data);
                keyValue_datas.Add("其它列表行高=" + fenggeInfo.other_Line_Height);

                // Writes the lines to the path given by the caller as UTF-8 text. The loader's
                // follow-up existence check looks at FengGeDataFile instead.
                Utils.saveFileContent_UTF8(fileName, keyValue_datas);
            }
            catch (Exception e)
            {
                // Any failure, including one from the write itself, is only logged, and the caller
                // is not told that the save did not happen.
                logException(e);
            }
        }
        #endregion

        #region 载入行情配置文件

        /// <summary>
        /// 载入行情配置文件
        /// </summary>
        public FengGeInfo LoadFengGeInfo( string fileName )
        {
            try
            {
                // The method starts from a fresh FengGeInfo, so any key missing from the file
                // keeps the value FengGeInfo starts with.
                FengGeInfo fenggeInfo = new FengGeInfo();
                // 20121215 因为配置文件太多，分目录
                string filePath = CommonFunction.CommonFunction.ConfirmFileAndModify( fileName );
                // Logs both the name returned by ConfirmFileAndModify and the name that was asked
                // for, so the log shows which file was actually read.
                exceptionMsgLog.log( LogLevel.IMPORTANT, ">>fengge:" + filePath + ";" + fileName );
                // Reads the file as an array of lines. A null result returns the fresh object at
                // once, without creating the config folder or reaching the saveFenggeFile check
                // below.
                string[] datas = Utils.getFileContent(filePath);

                if (datas == null)
                    return fenggeInfo;

                // Each line is tested against all 26 keys with independent if statements, not
                // else-if. If a key appears twice, the later line wins.
                for (int k = 0; k < datas.Length; k++)
                {
                    // Only carriage returns and the outer spaces of the whole line are removed;
                    // spaces around '=' stay. For example, '行情列表行高 = 20' gives the key '行情列表行高 '
                    // with a trailing space, which no comparison below matches, so that setting is
                    // ignored.
                    string line = datas[k].Replace("\r","").Trim();
                    // Splits on every '=', so 'k=a=b' stores 'a'. A line without '=' gives one
                    // element, which does no harm unless that text equals a key. In that case
                    // reading keyValue[1] throws, and the catch returns a blank FengGeInfo,
                    // dropping everything parsed so far.
                    string[] keyValue = line.Split(new char[] { '=' });

                    // The comparison is ordinal and case-sensitive, and the value is stored as raw
                    // text. No number or colour parsing happens in this loop.
                    if (keyValue[0].Equals("行情列表字体"))
                    {
                        fenggeInfo.hangQing_Font_Name = keyValue[1];
                    }

                    if (keyValue[0].Equals("行情列表字形"))
                    {
                        fenggeInfo.hangQing_Font_Type = keyValue[1];
                    }

                    if (keyValue[0].Equals("行情列表字大小"))
                    {
                        fenggeInfo.hangQing_Font_Size = keyValue[1];
                    }

                    if (keyValue[0].Equals("行情列表表头字颜色"))
                    {
                        fenggeInfo.hangQing_Font_Color_Header = keyValue[1];
                    }
                    if (keyValue[0].Equals("行情列表数据字颜色"))
                    {
                        fenggeInfo.hangQing_Font_Color_Data = keyValue[1];
                    }

                    if (keyValue[0].Equals("行情列表表头背景颜色"))
                    {
                        fenggeInfo.hangQing_BackColor_Header = keyValue[1];
                    }
                    if (keyValue[0].Equals("行情列表数据背景颜色"))
                    {
                        fenggeInfo.hangQing_BackColor_Data = keyValue[1];
                    }

                    if (keyValue[0].Equals("行情列表行高"))
                    {
                        // The row height is kept as a string like every other value here.
                        // Converting it is up to the code that reads hangQing_Line_Height.
                        fenggeInfo.hangQing_Line_Height = keyValue[1];
                    }

                    if (keyValue[0].Equals("行情列表数据上涨颜色"))
                    {
                        fenggeInfo.hangQing_Data_Color_Up = keyValue[1];
                    }

                    if (keyValue[0].Equals("行情列表数据下跌颜色"))
                    {
                        fenggeInfo.hangQing_Data_Color_Down = keyValue[1];
                    }

                    if (keyValue[0].Equals("行情列表数据变动颜色"))
                    {
                        fenggeInfo.hangQing_Data_Color_Change = keyValue[1];
                    }

                    if (keyValue[0].Equals("行情列表数据平盘颜色"))
                    {
                        fenggeInfo.hangQing_Data_Color_Same = keyValue[1];
                    }

                    if (keyValue[0].Equals("行情选中行边框颜色"))
                    {
                        fenggeInfo.hangQing_Selected_Border_Color = keyValue[1];
                    }

                    if (keyValue[0].Equals("行情选中行背景颜色"))
                    {
                        fenggeInfo.hangQing_Selected_Back_Color = keyValue[1];
                    }

                    if (keyValue[0].Equals("涨跌参照"))
                    {
                        fenggeInfo.hangQing_Data_Compare_Base = keyValue[1];
                    }

                    if (keyValue[0].Equals("变动文字高亮"))
                    {
                        fenggeInfo.hangQing_Change_Font_Light_Flag = keyValue[1];
                    }

                    if (keyValue[0].Equals("变动底色高亮"))
                    {
                        fenggeInfo.hangQing_Change_BackColor_Light_Flag = keyValue[1];
                    }

                    if (keyValue[0].Equals("买量卖量高亮"))
                    {
                        fenggeInfo.hangQing_Trade_Number_Light_Flag = keyValue[1];
                    }

                    // From here the keys fill the other_* properties. They mirror the first eight
                    // quote-list keys, with 其它列表 in place of 行情列表.
                    if (keyValue[0].Equals("其它列表字体"))
                    {
                        fenggeInfo.other_Font_Name = keyValue[1];
                    }

                    if (keyValue[0].Equals("其它列表字形"))
                    {
                        fenggeInfo.other_Font_Type = keyValue[1];
                    }

                    if (keyValue[0].Equals("其它列表字大小"))
                    {
                        fenggeInfo.other_Font_Size = keyValue[1];
                    }

                    if (keyValue[0].Equals("其它列表表头字颜色"))
                    {
                        fenggeInfo.other_Font_Color_Header = keyValue[1];
                    }
                    if (keyValue[0].Equals("其它列表数据字颜色"))
                    {
                        fenggeInfo.other_Font_Color_Data = keyValue[1];
                    }

                    if (keyValue[0].Equals("其它列表表头背景颜色"))
                    {
                        fenggeInfo.other_BackColor_Header = keyValue[1];
                    }
                    if (keyValue[0].Equals("其它列表数据背景颜色"))
                    {
                        fenggeInfo.other_BackColor_Data = keyValue[1];
                    }

                    if (keyValue[0].Equals("其它列表行高"))
                    {
                        fenggeInfo.other_Line_Height = keyValue[1];
                    }

                }
                // Makes sure the per-user config folder exists before saveFenggeFile may be
                // called. Directory.CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(selfSetting + "\\config"))
                {
                    Directory.CreateDirectory(selfSetting + "\\config");
                }

                // This check uses FengGeDataFile, not the fileName argument. Whenever that file is
                // missing, the object just parsed, or its initial values, is handed to
                // saveFenggeFile, whichever file was actually read.
                if (!File.Exists(FengGeDataFile))
                {
                    saveFenggeFile(fenggeInfo);
                }
                return fenggeInfo;
            }
            catch (Exception e)
            {
                // Logs the failure under the 'loadfenggeinfo' tag with the target site, message
                // and stack trace.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "loadfenggeinfo");
                // Returns a new default object rather than the partly filled one, so callers
                // always get an instance. An error on any line discards every setting read before
                // it.
                return new FengGeInfo();
            }
        }
        #endregion

        #region 保存下单配置文件

        /// <summary>
        /// 保存下单配置文件
        /// </summary>
        public void saveXiaDanInfo(XiaDanInfo xiadanInfo)
        {
            // What reaches disk is the selfXiadanConfig dictionary, flattened to lines by
            // Utils.changeDictionaryToListString. A setting is therefore saved only once it is
            // stored in that dictionary.
            try
            {
                // The save is skipped entirely while loadDataFlag is true. The same flag also
                // decides whether doXiaDanInfoLoaded refreshes the domestic positions.
                if (!loadDataFlag)
                {
                    // The path is used as it stands here, whereas the readers first pass
                    // XiaDanDataFile through ConfirmFileAndModify.
                    Utils.saveFileContent_UTF8(XiaDanDataFile, Utils.changeDictionaryToListString(selfXiadanConfig));
                }
            }
            catch (Exception e)
            {
                // A failed write is only logged.
                logException(e);
            }
        }
        #endregion

        #region  Ini 配置文件相关操作

        // 读取配置
        public string IniReadValue(string Section, string Key)
        {
            try
            {
                // The file is not opened here. The resolved name only decides which dictionary
                // answers: if it contains 'xiadan.ini' and starts with selfSetting, the next
                // overload reads selfXiadanConfig, otherwise xiadanConfig.
                string pPath = CommonFunction.CommonFunction.ConfirmFileAndModify( XiaDanDataFile );
                string temp = IniReadValue(Section, Key, pPath);
                return temp;
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "inireadvalue");
                // Any failure yields an empty string, the same result an unknown file name gives.
                return "";
            }
        }

        // 读取配置
        public string IniReadValue(string Section, string Key, string fileName )
        {
            try
            {
                // Maps a file name to an in-memory dictionary with case-sensitive substring tests
                // taken in order, and the first hit wins. No current name contains an earlier one;
                // for example, 'frontserver_inner.ini' does not contain 'frontserver.ini'. A new
                // name that did contain an earlier one would be sent to the earlier branch, so new
                // entries must be placed with this in mind.
                if ( fileName.IndexOf("frontserver.ini") >= 0 )
                {
                    // Each branch calls the dictionary overload, not this one again, because the
                    // third argument is a dictionary and C# picks the overload by argument type.
                    return IniReadValue(Section, Key, frontConfig);
                }
                else if (fileName.IndexOf("frontserver_inner.ini") >= 0)
                {
                    return IniReadValue(Section, Key, frontConfig_inner);
                }
                else if ( fileName.IndexOf("Market.ini") >= 0 )
                {
                    return IniReadValue(Section, Key, marketConfig);
                }
                else if (fileName.IndexOf("msgserver.ini") >= 0)
                {
                    return IniReadValue(Section, Key, msgConfig);
                }
                else if ( fileName.IndexOf("serverset.ini") >= 0 )
                {
                    // The four files kept in two copies (serverset, defaultHeight, xiadan, fengge)
                    // are told apart by location. A path that begins with selfSetting reads the
                    // per-user dictionary, and any other path reads the shared one. The per-user
                    // copy is chosen only if the path was built from the same selfSetting string.
                    if (fileName.StartsWith(selfSetting))
                    {
                        return IniReadValue(Section, Key, selfServersetConfig);
                    }
                    else
                    {
                        return IniReadValue(Section, Key, serversetConfig);
                    }

                }
                else if ( fileName.IndexOf("msgserver_market.ini") >= 0)
                {
                    // 'msgserver_market.ini' does not contain the text 'msgserver.ini', so the
                    // earlier branch passes it by, and it ends up here reading
                    // marketHistoryConfig.
                    return IniReadValue(Section, Key, marketHistoryConfig);
                }
                else if ( fileName.IndexOf("companyset.ini") >= 0)
                {
                    return IniReadValue(Section, Key, companyConfig);
                }
                else if (fileName.IndexOf("loglevel.ini") >= 0)
                {
                    return IniReadValue(Section, Key, loglevelConfig);
                }
                else if (fileName.IndexOf("showfive.ini") >= 0)
                {
                    return IniReadValue(Section, Key, showFiveConfig);
                }
                else if (fileName.IndexOf("defaultHeight.ini") >= 0)
                {
                    if (fileName.StartsWith(selfSetting))
                    {
                        return IniReadValue(Section, Key, selfDefaultHeightConfig);
                    }
                    else
                    {
                        return IniReadValue(Section, Key, defaultHeightConfig);
                    }
                }
                else if (fileName.IndexOf("xiadan.ini") >= 0)
                {
                    if (fileName.StartsWith(selfSetting))
                    {
                        return IniReadValue(Section, Key, selfXiadanConfig);
                    }

                    else
                    {
                        return IniReadValue(Section, Key, xiadanConfig);
                    }
                }
                else if (fileName.IndexOf("fengge.ini") >= 0)
                {
                    if (fileName.StartsWith(selfSetting))
                    {
                        return IniReadValue(Section, Key, selfFenggeConfig);
                    }
                    else
                    {
                        return IniReadValue(Section, Key, fenggeConfig);
                    }
                }
                else
                {
                    // Any other file name returns an empty string and nothing is logged.
                    return "";
                }
                
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "inireadvalue");
                // A null fileName also ends up here: the first IndexOf call throws before any
                // branch is chosen.
                return "";
            }
        }

        /// <summary>
        /// This is the lowest-level lookup, and the other two overloads end up here.
        /// Utils.getIniValue reads Key inside Section from a section-to-key dictionary.
        /// </summary>
        public string IniReadValue(string Section, string Key, Dictionary<string, Dictionary<string, string>> dic)
        {
            try
            {
                return Utils.getIniValue(Section, Key, dic);
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "inireadvalue");
                // Logged under the same 'inireadvalue' tag as the other two overloads, so the tag
                // alone does not show which one failed.
                return "";
            }
        }
        #endregion

        #region 载入下单设置

        /// <summary>
        /// 动态加载交易配置信息
        /// </summary>
        public void LoadXiaDanInfo()
        {
            try
            {
                // Makes sure the per-user config folder exists, because the default order settings
                // file may be copied into it just below.
                if (!Directory.Exists(selfSetting + "\\config"))
                {
                    Directory.CreateDirectory(selfSetting + "\\config");
                }

                bool flag = false;
                // Only a missing XiaDanDataFile triggers the copy. An existing file is left as it
                // is, even an empty one.
                if (!File.Exists(XiaDanDataFile))
                {
                    flag = true;
                }
                if ( flag )
                {
                    // 将对应的配置文件拷贝过来
                    int start = XiaDanDataFile.IndexOf("config");
                    // Takes the tail of XiaDanDataFile from the first 'config' onward and treats
                    // it as a relative path. For example, with 'C:\data\config\xiadan.ini' the
                    // tail is 'config\xiadan.ini'. If 'config' appears earlier in the path, the
                    // cut moves there. A path with no 'config' gives a start of -1, so Substring
                    // throws; the catch logs it and LoadXiaDanInfoFromDic is skipped.
                    string file = XiaDanDataFile.Substring(start, XiaDanDataFile.Length - start);

                    // Copies the default file with overwrite on. The source path is built from
                    // Environment.CurrentDirectory, so it depends on the current directory holding
                    // that config folder. A missing source throws, the error is logged, and the
                    // dictionary load below does not run.
                    File.Copy(System.Environment.CurrentDirectory + @"\" + file, XiaDanDataFile, true);
                }
                // Reads from selfXiadanConfig if it is already filled, otherwise from the file the
                // steps above ensured.
                LoadXiaDanInfoFromDic();
            }
            catch (Exception e)
            {
                // Logged under 'loadxiadaninfo'. xiadanInfo keeps whatever values it held before.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "loadxiadaninfo");
            }
        }
        /// <summary>
        /// 载入下单配置文件
        /// 初始化
        /// </summary>
        public void LoadXiaDanInfoFromDic()
        {
            try
            {
                // xiadanInfo is created only when it is null and reused otherwise. A key absent
                // from the dictionary therefore leaves its previous value in place instead of
                // resetting it.
                if (xiadanInfo == null)
                {
                    xiadanInfo = new XiaDanInfo();
                }
                if (selfXiadanConfig == null)
                {
                    selfXiadanConfig = new Dictionary<string, Dictionary<string, string>>();
                }
                // A selfXiadanConfig that already holds sections is used as it is, without reading
                // the disk again. To pick up changes to the file, the dictionary must first be
                // emptied or set to null. A file that parses to no sections leaves the dictionary
                // empty, so the next call reads the file again.
                if (selfXiadanConfig.Count == 0)
                {
                    // 20121215 因为配置文件太多，分目录
                    string fileName = CommonFunction.CommonFunction.ConfirmFileAndModify(XiaDanDataFile);
                    exceptionMsgLog.log( LogLevel.IMPORTANT, ">>xiadanInfo:" + fileName );
                    // Replaces the dictionary object with the one built from the file and passes
                    // needDecrypt through to the reader. If the reader returns null, the lock
                    // below throws and the error is logged.
                    selfXiadanConfig = Utils.getIniFileContent(fileName, needDecrypt);
                }

                // Locks the dictionary while it is walked. This only keeps out writers that lock
                // this same object.
                lock (this.selfXiadanConfig)
                {
                    // Only the sections Normal, Down and Others are read, and any other section or
                    // unknown key is ignored. Section and key names are compared with ==, which is
                    // ordinal and case-sensitive.
                    foreach (KeyValuePair<String, Dictionary<string, String>> sectionValue in selfXiadanConfig)
                    {

                        // doXiaDanInfoLoaded treats two of these values,
                        // Normal_WeiTuo_HangQing_SamePrice_Flag and
                        // Normal_KuiSun_AutoForceClose_Flag, as on only when they equal '1'.
                        if (sectionValue.Key == "Normal")
                        {
                            // [Normal]
                            foreach (KeyValuePair<String, String> keyValue in sectionValue.Value)
                            {
                                // Each value is stored as the raw string from the file, with no
                                // range or format check. Code that reads the xiadanInfo properties
                                // must cope with empty or malformed text.
                                if (keyValue.Key == "Normal_Price_Position")
                                {
                                    xiadanInfo.Normal_Price_Position = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_XiaDan_Go_WeiTuo_Flag")
                                {
                                    xiadanInfo.Normal_XiaDan_Go_WeiTuo_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_DoubleClick_Cancel_WeiTuo_Flag")
                                {
                                    xiadanInfo.Normal_DoubleClick_Cancel_WeiTuo_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_PingCang_Auto_Cancel_Flag")
                                {
                                    xiadanInfo.Normal_PingCang_Auto_Cancel_Flag = keyValue.Value;
                                }
                                // 快捷键配置--增加买卖点击自动回填数据
                                else if (keyValue.Key == "Normal_DoubleClick_Get_BuySale_Quantity_Flag")
                                {
                                    xiadanInfo.Normal_DoubleClick_Get_BuySale_Quantity_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_UpDown_Equal_Tab_Flag")
                                {
                                    xiadanInfo.Normal_UpDown_Equal_Tab_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_WeiTuo_Double_Display_Flag")
                                {
                                    xiadanInfo.Normal_WeiTuo_Double_Display_Flag = keyValue.Value;
                                }
                                // 增加标签快捷键的开启关闭和超价下单
                                else if (keyValue.Key == "Normal_BiaoQian_QuickKey_Flag")
                                {
                                    xiadanInfo.Normal_BiaoQian_QuickKey_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_PingKai_Beyond_Flag")
                                {
                                    xiadanInfo.Normal_PingKai_Beyond_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_PingKai_Beyond_Price_Position")
                                {
                                    xiadanInfo.Normal_PingKai_Beyond_Price_Position = keyValue.Value;
                                }
                                else if ( keyValue.Key == "Normal_WeiTuo_Focus_Position" )
                                {
                                    xiadanInfo.Normal_WeiTuo_Focus_Position = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Auto_Update_Flag")
                                {
                                    xiadanInfo.Normal_Auto_Update_Flag = keyValue.Value;
                                }
                                // 委托记录界面透明度
                                else if (keyValue.Key == "Normal_Window_TouMingDu")
                                {
                                    xiadanInfo.Normal_Window_TouMingDu = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Auto_Fit_PingCang_Flag")
                                {
                                    xiadanInfo.Normal_Auto_Fit_PingCang_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Auto_Login_JianKong_Flag")
                                {
                                    xiadanInfo.Normal_Auto_Login_JianKong_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Min_Trade_Number")
                                {
                                    xiadanInfo.Normal_Min_Trade_Number = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Default_Price")
                                {
                                    xiadanInfo.Normal_Default_Price = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_WeiTuo_Type")
                                {
                                    xiadanInfo.Normal_WeiTuo_Type = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_PingCang_Cancel_Method")
                                {
                                    xiadanInfo.Normal_PingCang_Cancel_Method = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_DoubleClick_Default_KaiCang_Flag")
                                {
                                    xiadanInfo.Normal_DoubleClick_Default_KaiCang_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_LeftRight_Equal_Tab_Flag")
                                {
                                    xiadanInfo.Normal_LeftRight_Equal_Tab_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_DoubleColumn_Display_Method")
                                {
                                    xiadanInfo.Normal_DoubleColumn_Display_Method = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_WeiTuo_HangQing_SamePrice_Flag")
                                {
                                    xiadanInfo.Normal_WeiTuo_HangQing_SamePrice_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_HeYueChange_PriceChange_Flag")
                                {
                                    xiadanInfo.Normal_HeYueChange_PriceChange_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_LockSystem_Flag" )
                                {
                                    xiadanInfo.Normal_LockSystem_Flag = keyValue.Value;
                                }
                                else if ( keyValue.Key == "Normal_LockSystem_Minutes" )
                                {
                                    xiadanInfo.Normal_LockSystem_Minutes = keyValue.Value;
                                }
                                else if ( keyValue.Key == "Normal_Click_HangQingOrChiCang_AutoFill_Flag")
                                {
                                    xiadanInfo.Normal_Click_HangQingOrChiCang_AutoFill_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Zeor_WeiTuoPrice_Can_Trade_Flag")
                                {
                                    xiadanInfo.Normal_Zeor_WeiTuoPrice_Can_Trade_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Status_ChiCang_Method")
                                {
                                    xiadanInfo.Normal_Status_ChiCang_Method = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_NetStatus_Alert_Method")
                                {
                                    xiadanInfo.Normal_NetStatus_Alert_Method = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_KaiMan_Auto_Cancel_Flag")
                                {
                                    xiadanInfo.Normal_KaiMan_Auto_Cancel_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_HeYueChanged_HangQingSelected_Flag")
                                {
                                    xiadanInfo.Normal_HeYueChanged_HangQingSelected_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Ordered_Notice_Flag")
                                {
                                    xiadanInfo.Normal_Ordered_Notice_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Filled_Notice_Flag")
                                {
                                    xiadanInfo.Normal_Filled_Notice_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Canceled_Notice_Flag")
                                {
                                    xiadanInfo.Normal_Canceled_Notice_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_OrderData_Keep_Flag")
                                {
                                    xiadanInfo.Normal_OrderData_Keep_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_AutoFill_UseDefaultNumber_Flag")
                                {
                                    xiadanInfo.Normal_AutoFill_UseDefaultNumber_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_ErrorInfo_Notice_Flag")
                                {
                                    xiadanInfo.Normal_ErrorInfo_Notice_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_FilledInfo_Notice_Flag")
                                {
                                    xiadanInfo.Normal_FilledInfo_Notice_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_ShowMsg_Flag")
                                {
                                    xiadanInfo.Normal_ShowMsg_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Order_AutoDirect_Flag")
                                {
                                    xiadanInfo.Normal_Order_AutoDirect_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Modify_Notice_Flag")
                                {
                                    xiadanInfo.Normal_Modify_Notice_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Strategy_AutoPingCang_Flag")
                                {
                                    xiadanInfo.Normal_Strategy_AutoPingCang_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_LME_HoldNotice_Flag")
                                {
                                    xiadanInfo.Normal_LME_HoldNotice_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_Order_ConfirmButton_Flag")
                                {
                                    xiadanInfo.Normal_Order_ConfirmButton_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_DefaultOrder_Type")
                                {
                                    xiadanInfo.Normal_DefaultOrder_Type = keyValue.Value;  // 下单方式默认值
                                }
                                else if (keyValue.Key == "Normal_InnerHold_TwoRecord_Flag")
                                {
                                    xiadanInfo.Normal_InnerHold_TwoRecord_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_KuiSun_AutoForceClose_Flag")
                                {
                                    xiadanInfo.Normal_KuiSun_AutoForceClose_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Normal_KuiSun_Money")
                                {
                                    xiadanInfo.Normal_KuiSun_Money = keyValue.Value;
                                }
                                else if (keyValue.Key == "common_CME_BTC_Prompt")
                                {
                                    // The key in the file begins with lowercase 'common_' while
                                    // the property begins with Common_. The file must use the
                                    // lowercase form for this value to be read.
                                    xiadanInfo.Common_CME_BTC_Prompt = keyValue.Value;
                                }
                                else if (keyValue.Key == "common_CBOE_XBT_Prompt")
                                {
                                    xiadanInfo.Common_CBOE_XBT_Prompt = keyValue.Value;
                                }
                                // 买卖点自动格式化价格
                                else if ( keyValue.Key == "Normal_Price_AutoFormat_Flag" )
                                {
                                    xiadanInfo.Normal_Price_AutoFormat_Flag = keyValue.Value;
                                }

                            }
                        }
                        else if (sectionValue.Key == "Down")
                        {
                            // [Down]
                            foreach (KeyValuePair<String, String> keyValue in sectionValue.Value)
                            {
                                // [Down] holds the quick-order settings under Chinese key names,
                                // each mapped to one quick_* field. A name matching none of them
                                // is skipped silently.
                                if (keyValue.Key == "快速卖价买进1")
                                {
                                    xiadanInfo.quick_Buy_SalePrice_1 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速卖价买进2")
                                {
                                    xiadanInfo.quick_Buy_SalePrice_2 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速卖价买进3")
                                {
                                    xiadanInfo.quick_Buy_SalePrice_3 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速买价卖出1")
                                {
                                    xiadanInfo.quick_Sale_BuyPrice_1 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速买价卖出2")
                                {
                                    xiadanInfo.quick_Sale_BuyPrice_2 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速买价卖出3")
                                {
                                    xiadanInfo.quick_Sale_BuyPrice_3 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速卖价买进买价卖出超价点数1")
                                {
                                    xiadanInfo.quick_SaleBuy_BuySale_Beyond_1 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速卖价买进买价卖出超价点数2")
                                {
                                    xiadanInfo.quick_SaleBuy_BuySale_Beyond_2 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速卖价买进买价卖出超价点数3")
                                {
                                    xiadanInfo.quick_SaleBuy_BuySale_Beyond_3 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速买价买进1")
                                {
                                    xiadanInfo.quick_Buy_BuyPrice_1 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速买价买进2")
                                {
                                    xiadanInfo.quick_Buy_BuyPrice_2 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速买价买进3")
                                {
                                    xiadanInfo.quick_Buy_BuyPrice_3 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速买价买进4")
                                {
                                    xiadanInfo.quick_Buy_BuyPrice_4 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速卖价卖出1")
                                {
                                    xiadanInfo.quick_Sale_SalePrice_1 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速卖价卖出2")
                                {
                                    xiadanInfo.quick_Sale_SalePrice_2 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速卖价卖出3")
                                {
                                    xiadanInfo.quick_Sale_SalePrice_3 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速卖价卖出4")
                                {
                                    xiadanInfo.quick_Sale_SalePrice_4 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速买价买进卖价卖出超价点数1")
                                {
                                    xiadanInfo.quick_BuyBuy_SaleSale_Beyond_1 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速买价买进卖价卖出超价点数2")
                                {
                                    xiadanInfo.quick_BuyBuy_SaleSale_Beyond_2 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速买价买进卖价卖出超价点数3")
                                {
                                    xiadanInfo.quick_BuyBuy_SaleSale_Beyond_3 = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速买价买进卖价卖出超价点数4")
                                {
                                    xiadanInfo.quick_BuyBuy_SaleSale_Beyond_4 = keyValue.Value;
                                }
                                else if (keyValue.Key == "下单量倍数")
                                {
                                    // 下单量倍数 is the only key with a fallback and a UI side effect.
                                    // An empty value becomes '1', and the result is copied into
                                    // both textBox_Rate and textBox_Rate2.
                                    xiadanInfo.quick_RateQuantity = keyValue.Value;
                                    if (Utils.isNull(xiadanInfo.quick_RateQuantity))
                                    {
                                        xiadanInfo.quick_RateQuantity = "1";
                                    }
                                    // Setting a WPF TextBox's Text requires the UI thread, so this
                                    // method must run on the dispatcher thread. From any other
                                    // thread the assignment throws, the catch logs it, and the
                                    // remaining keys are not applied.
                                    textBox_Rate.Text = xiadanInfo.quick_RateQuantity;
                                    textBox_Rate2.Text = xiadanInfo.quick_RateQuantity;
                                }
                                else if (keyValue.Key == "快速撤单方式")
                                {
                                    xiadanInfo.quick_Cancel_Method = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速撤开仓单")
                                {
                                    xiadanInfo.quick_Cancel_KaiCang = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速撤平仓单")
                                {
                                    xiadanInfo.quick_Cancel_PingCang = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速平仓方式")
                                {
                                    xiadanInfo.quick_PingCang_Method = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速平仓临时取反标志")
                                {
                                    xiadanInfo.quick_PingCang_QuFan_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "快速平仓连续开仓标志")
                                {
                                    xiadanInfo.quick_PingCang_LianXu_KaiCang_Flag = keyValue.Value;
                                }
                            }
                        }
                        else if (sectionValue.Key == "Others")
                        {
                            // [Others]
                            foreach (KeyValuePair<String, String> keyValue in sectionValue.Value)
                            {
                                // 快捷键属性
                                if (keyValue.Key == "Others_Default_ChangeKey_Flag")
                                {
                                    // [Others] holds the shortcut-key settings. The
                                    // Others_Quick_Normal_* keys fill the nomal_* fields, and
                                    // Normal_ChangeFocus is read from this section, not from
                                    // [Normal].
                                    xiadanInfo.Others_Default_ChangeKey_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Others_Set_ChangeKey_Flag")
                                {
                                    xiadanInfo.Others_Set_ChangeKey_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Others_Set_ChangeKey")
                                {
                                    xiadanInfo.Others_Set_ChangeKey = keyValue.Value;
                                }
                                else if ( keyValue.Key == "Others_Quick_DanTui_AutoHidden_ZuHe_Flag")
                                {
                                    xiadanInfo.Others_Quick_DanTui_AutoHidden_ZuHe_Flag = keyValue.Value;
                                }
                                else if ( keyValue.Key == "Others_Quick_Cancel_By_SystemCode_Key")
                                {
                                    xiadanInfo.Others_Quick_Cancel_By_SystemCode_Key = keyValue.Value;
                                }
                                else if ( keyValue.Key == "Others_Quick_Trade_Search_KeyChange_Flag")
                                {
                                    xiadanInfo.Others_Quick_Trade_Search_KeyChange_Flag = keyValue.Value;
                                }
                                else if (keyValue.Key == "Others_Quick_Normal_Buy")
                                {
                                    xiadanInfo.nomal_Buy = keyValue.Value;
                                }
                                else if (keyValue.Key == "Others_Quick_Normal_Sale")
                                {
                                    xiadanInfo.nomal_Sale = keyValue.Value;
                                }
                                else if ( keyValue.Key == "Normal_ChangeFocus" )
                                {
                                    xiadanInfo.Normal_ChangeFocus = keyValue.Value;
                                }
                                else if (keyValue.Key == "Others_Quick_Normal_KaiCang")
                                {
                                    xiadanInfo.nomal_KaiCang = keyValue.Value;
                                }
                                else if (keyValue.Key == "Others_Quick_Normal_PingCang")
                                {
                                    xiadanInfo.nomal_PingCang = keyValue.Value;
                                }
                                else if (keyValue.Key == "Others_Quick_Normal_PingJin")
                                {
                                    // Others_Quick_Normal_PingJin fills nomal_PingCang_Today. The
                                    // key and field names differ, so a search by one will not find
                                    // the other.
                                    xiadanInfo.nomal_PingCang_Today = keyValue.Value;
                                }
                                else if ( keyValue.Key == "Others_Quick_QingCang" )
                                {
                                    xiadanInfo.Others_Quick_QingCang = keyValue.Value;
                                }
                                else if (keyValue.Key == "Others_Quick_QingCang_Price_Type")
                                {
                                    xiadanInfo.Others_Quick_QingCang_Price_Type = keyValue.Value;
                                }
                                else if (keyValue.Key == "Others_Quick_QingCang_Beyond_Number")
                                {
                                    xiadanInfo.Others_Quick_QingCang_Beyond_Number = keyValue.Value;
                                }
                                else if (keyValue.Key == "Others_Quick_QingCang_AutoCancel_Flag")
                                {
                                    xiadanInfo.Others_Quick_QingCang_AutoCancel_Flag = keyValue.Value;
                                }

                            }
                        }

                    }
                }

            }
            catch (Exception e)
            {
                // Any exception stops the walk at the failing key. Settings already copied stay in
                // xiadanInfo, and the rest keep their old values.
                logException(e);
            }
        }

        /// <summary>
        /// 载入配置文件后，需要立即执行的操作
        /// </summary>
        public void doXiaDanInfoLoaded()
        {
            // StackPanel_Order2's visibility is read only after displaySerachQuickKey and
            // setOrderModal have run. Whatever layout those calls leave decides which panel's
            // checkbox and combo box receive the settings.
            try
            {
                // 当快捷键设置所属区域含有搜索框时，则显示相应的查寻快捷键
                displaySerachQuickKey();
                // 委托也可能发生变化
                setOrderModal();

                // Only the exact string '1' turns follow-price on; '0', empty, null or any other
                // text turns it off. Only the visible panel's checkbox is set, and the other keeps
                // its state. If xiadanInfo is still null here, this access throws and every later
                // step is skipped.
                if (xiadanInfo.Normal_WeiTuo_HangQing_SamePrice_Flag == "1")
                {
                    if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                    {
                        checkBox_FollowPrice2.IsChecked = true;
                    }
                    else
                    {
                        checkBox_FollowPrice.IsChecked = true;
                    }
                }
                else
                {
                    if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                    {
                        checkBox_FollowPrice2.IsChecked = false;
                    }
                    else
                    {
                        checkBox_FollowPrice.IsChecked = false;
                    }
                }
                // 超价多发单也想这样设置，在switch中经常造成comboBox_Price_Type被两次切换（一次从原始情况切换造xiadanInfo相应值--必须设置，一次从值到界面，大不了你就显示两次没必要的对话框）
                if (!Utils.isNull(xiadanInfo.Normal_DefaultOrder_Type))
                {

                    // 20121018 增加下单窗口的判断
                    if ( StackPanel_Order2.Visibility == System.Windows.Visibility.Visible )
                    {
                        comboBox_Price_Type2.Text = xiadanInfo.Normal_DefaultOrder_Type;
                    }
                    else
                    {
                        comboBox_Price_Type.Text = xiadanInfo.Normal_DefaultOrder_Type;
                    }
                }

                // 在配置文件载入完成后需要立即执行的操作
                // 设置显示不同颜色
                tabControl_ChiCang_SelectionChanged(null, null);

                // The colour step above calls the tab-change handler directly with a null sender
                // and null args, so that handler must not rely on them. The refresh below runs
                // only when loadDataFlag is false and either InnerTradeFlag is set or
                // currentUserInner is not empty.
                if (!loadDataFlag)
                {
                    if (InnerTradeFlag || !Utils.isNull( currentUserInner ) )
                    {
                        // Calls the refresh button's click handler directly, again with null
                        // arguments.
                        button_Frush_ChiCangGuoNei_Click(null, null);
                    }
                }
                // 设置颜色背景
                ResetBorder();

                // 20150302 加载配置信息时检查是否需要开启亏损强平
                if (xiadanInfo.Normal_KuiSun_AutoForceClose_Flag == "1")
                {
                    // Turns on the loss-based forced close and sets its threshold from
                    // Normal_KuiSun_Money through Utils.PaseDecimal. What an empty or non-numeric
                    // amount becomes depends on that helper.
                    needKuiSunAutoCloseFlag = true;
                    needKuiSunMoney = Utils.PaseDecimal(xiadanInfo.Normal_KuiSun_Money);
                }
                else
                {
                    // For any value other than '1', only the switch is cleared. needKuiSunMoney
                    // keeps its last value.
                    needKuiSunAutoCloseFlag = false;
                }
            }
            catch (Exception e)
            {
                // An exception skips all remaining steps, so a failure early on leaves the
                // loss-limit settings unchanged.
                logException(e);
            }
        }

        /// <summary>
        /// Rebuilds the order area in a fixed order: showXiaDan for MenuItem_ShowXiadan, setHeight,
        /// copyOrderData, updateWinTitle, changeButtonToTop, then showNormalOrderButton.
        /// </summary>
        private void setOrderModal()
        {
            try
            {
                // All the calls share one try, so an exception in any of them skips every call
                // after it. Before moving one, check what the later calls read.
                showXiaDan(MenuItem_ShowXiadan);
                setHeight();
                copyOrderData();
                updateWinTitle();
                changeButtonToTop();

                showNormalOrderButton();
                
            }
            catch (Exception e)
            {
                // Logged under the 'setOrderModal' tag. The error does not propagate, so
                // doXiaDanInfoLoaded carries on with its own steps.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "setOrderModal");
            }
        }
        #endregion
    }
}
