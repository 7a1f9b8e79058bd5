/*
 * Handles an error reply from the trading server, carried in a NetInfo, and repairs local state to
 * match it. The reply is logged first. The order it concerns is then looked up by local number, by
 * inner-contract local number and by system number, and that one WeiTuoInfo reference is shared by
 * every later branch. A chain of branches, first on the command code and then on the error code,
 * sets the order's status, colour and response text. These branches can also end the session when
 * a data reload fails, tell an open child window that its request failed, or start
 * connection-failure handling. UI work goes through Dispatcher.Invoke, which runs synchronously on
 * the window's thread. Orders that came from Excel are reported back through saveBaoDanInfo, which
 * sends a failure notice followed by the order's current fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Security.Cryptography;
using Microsoft.Win32;

using CybeRa.common;
using CybeRa.bean;
using CommonClassLib;
using System.Windows.Controls.Primitives;



using System.Windows.Interop;
using CommonFunction;
using ActivityLibraryComFunction;
using System.Web;
using System.Xaml;
using System.Diagnostics;
using System.Windows.Media.Animation;

using CommonClassLib;

using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Markup;


using System.Windows.Shell;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Controls.Ribbon;
using System.Security.Permissions;
using System.Xml.Linq;

using System.Windows.Automation.Peers;

using System.Windows.Forms;
using System.Security.Principal;
using CTPInvoke;
using System.Windows.Forms.Integration;

using System.Windows.Media.Effects;
using System.Net.Mail;



using Excel = Microsoft.Office.Interop.Excel;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
		/// <summary>
		/// Entry point for one error reply. It returns nothing. Every exception is caught and
		/// logged at the bottom, so a failure part way through leaves any changes already made in
		/// place and does not reach the caller. Several branches return early; once one of them
		/// does, none of the later steps run.
		/// </summary>
		public void do_ErrorData(NetInfo obj)
        {
            try
            {
                // The command code, both order numbers and the error code are logged before any
                // lookup, so every error reply leaves a trace even when no order can be matched.
                errorMsgLog.log(LogLevel.IMPORTANT, obj.code + " ;localSystemCode=" + obj.localSystemCode + " ;systemCode=" + obj.systemCode + " ;errorcode=" + obj.errorCode);
                // The raw reply goes to recordErrorInfo before anything is changed, so it runs
                // whichever branch is taken below.
                recordErrorInfo(obj);
                // This stays null unless a lookup finds an order. Every branch below that touches
                // the order checks for null first, so a reply that matches nothing still reaches
                // its window or connection handling.
                WeiTuoInfo orderInfo = null;

                // When localSystemCode starts with STRATEGY_ORDER_LOCALNO_START, the lookups and
                // strategy updates in this block are all skipped. Such an order can still be found
                // later by system number. StartsWith is called directly, so a null localSystemCode
                // throws here and ends in the general catch.
                if (obj.localSystemCode.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                {
                }
                else
                {

                    // The lookups run in a fixed order and each later one runs only if the earlier
                    // ones found nothing: local number first, then the inner-contract list when
                    // exchangeCode qualifies, then system number.
                    if (!Utils.isNull(obj.localSystemCode))
                    {
                        orderInfo = getWeituoInfoByLocalNo(obj.localSystemCode);
                    }

                    if (orderInfo == null)
                    {
                        if (!Utils.isNull(obj.exchangeCode) && Utils.isInnerContractNew(obj.exchangeCode))
                        {
                            // This is reached when localSystemCode is empty or matched nothing in
                            // the main list, and only when Utils.isInnerContractNew accepts the
                            // exchange code.
                            orderInfo = getWeituoInfoByLocalNoInner(obj.localSystemCode);
                        }
                    }

                    if (orderInfo == null)
                    {
                        if (!Utils.isNull(obj.systemCode))
                        {
                            // A lookup by system number covers replies whose local number is
                            // unknown here.
                            orderInfo = getWeituoInfoBySystemNo(obj.systemCode);
                        }
                    }

                    if (orderInfo != null)
                    {
                        // The server's system number is copied onto the order, so later lookups by
                        // system number can find it. An empty systemCode leaves the stored one in
                        // place.
                        if (!Utils.isNull(obj.systemCode))
                        {
                            orderInfo.systemNo = obj.systemCode;
                        }

                        // The flag and status updates in this block apply only to orders that have
                        // a strategyId. Other orders go straight to the shared steps below.
                        if (!Utils.isNull(orderInfo.strategyId))
                        {
                            // After a failed cancel, canCancelFlag is set again so the order can
                            // be cancelled once more. manualCancelFlag is cleared unless the order
                            // is isZhuiDan or isPingZhuDong.
                            if (obj.code == CommandCode.CANCEL)
                            {
                                orderInfo.canCancelFlag = true;
                                if (!orderInfo.isZhuiDan && !orderInfo.isPingZhuDong)
                                {
                                    orderInfo.manualCancelFlag = false; //为了自动撤单功能
                                }
                            }
                            else if (obj.code == CommandCode.MODIFY)
                            {
                                // After a failed modify, canModifyFlag is set again so the order
                                // can be changed once more. Nothing else on the order is touched
                                // in this block.
                                orderInfo.canModifyFlag = true;
                            }
                            else
                            {
                                // Only an order still in TRADE_STATUS_YIQINGQIU is moved to
                                // TRADE_STATUS_ZHILING_FAIL. An order in any other status keeps
                                // it. The strategy data is refreshed from the order either way.
                                if (orderInfo.status == Constants.TRADE_STATUS_YIQINGQIU)
                                {
                                    orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                                    orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                                }
                                // This runs for every strategy order whose reply was neither
                                // cancel nor modify, whether or not its status changed.
                                updateStrategyOrderDataByDetailWeiTuoInfo(orderInfo);
                            }
                        }
                    }
                }

                // Later this holds the order's code. It is passed with the system number to the
                // two list resets.
                string orderNumber = "";

                // This repeats the system-number lookup. It matters mainly for strategy-prefixed
                // local numbers, where the block above did no lookup.
                if (orderInfo == null)
                {
                    if (!Utils.isNull(obj.systemCode))
                    {
                        orderInfo = getWeituoInfoBySystemNo(obj.systemCode);
                    }
                }

                // ERR_LOGIN_0004 is applied before any command branch. It marks the order failed
                // with the login message and sets isUserFrozenFlag. The flag is set only when an
                // order was found.
                if (orderInfo != null && obj.errorCode == ErrorCode.ERR_LOGIN_0004)
                {
                    orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                    orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                    orderInfo.responseInfo = ErrorCode.ERR_LOGIN_0004_MSG;

                    isUserFrozenFlag = true;

                }

                if (orderInfo != null)
                {
                    orderNumber = orderInfo.code;
                    // Both resets run for every error that resolves to an order, whatever the
                    // command or error code. They take the reply's systemCode together with the
                    // order's code.
                    resetAutoCancelList(obj.systemCode, orderNumber);
                    resetCancelAllDataList(obj.systemCode, orderNumber);

                    if (orderInfo.excelOrderFlag)
                    {
                        // Invoke is synchronous, so the Excel reply is built and sent before the
                        // branches below run. It therefore carries the order's status from before
                        // those branches change it. For example, an ORDER failure is reported with
                        // the old status, not with TRADE_STATUS_ZHILING_FAIL.
                        Dispatcher.Invoke(() =>
                        {
                            saveBaoDanInfo(orderInfo);
                        }, new object[] { });

                    }
                }

                // Entries in yingsunsetDataList are updated only for ORDER and ORDER004 replies
                // whose local number has the YINGSUN_ORDER_LOCALNO_START prefix.
                if (obj.localSystemCode.StartsWith(Constants.YINGSUN_ORDER_LOCALNO_START))
                {
                    if (obj.code == CommandCode.ORDER || obj.code == CommandCode.ORDER004)
                    {
                        // The stop-loss/take-profit number is localSystemCode without its
                        // two-character prefix. If no entry matches, nothing is updated or refreshed.
                        YingSunSetInfo yinsun = yingsunsetDataList.FirstOrDefault(p => p.yingsunNo == obj.localSystemCode.Substring(2));

                        if (yinsun != null)
                        {
                            // The entry gets the status name that Utils returns for code "9". The
                            // first owned window with the matching title is then reloaded. If no
                            // such window is open, only the list entry changes.
                            yinsun.status = Utils.getYingSunSetStatusNameByCode("9");
                            Dispatcher.Invoke(() =>
                            {
                                // Only the first owned window with that title is refreshed,
                                // because the loop breaks after it.
                                if (OwnedWindows.Count > 0)
                                {
                                    for (int i = 0; i < OwnedWindows.Count; i++)
                                    {
                                        if (OwnedWindows[i].Title == "持仓中的止损止盈单")
                                        {
                                            ((YingSunSet)OwnedWindows[i]).loadDataToGrid();
                                            break;
                                        }
                                    }
                                }
                            }, new object[] { });
                        }
                    }
                }

                // Condition orders are matched by tjSequence. Replace removes every occurrence of
                // the prefix, not just the leading one. With a prefix P, the local number P15 is
                // compared as 15.
                if (obj.localSystemCode.StartsWith(Constants.CONDITION_ORDER_LOCALNO_START))
                {
                    if (obj.code == CommandCode.ORDER || obj.code == CommandCode.ORDER004)
                    {
                        // If no condition order matches, the list and the window are left as they
                        // are.
                        ConditionOrderInfo conditionInfo = conditionDataList.FirstOrDefault(p => p.tjSequence == obj.localSystemCode.Replace(Constants.CONDITION_ORDER_LOCALNO_START, ""));

                        if (conditionInfo != null)
                        {
                            // A matched condition order gets the status that
                            // Utils.getTJStatusByCode returns for "6", and an open condition
                            // window reloads its data.
                            conditionInfo.tjStatus = Utils.getTJStatusByCode("6");
                            Dispatcher.Invoke(() =>
                            {
                                if (OwnedWindows.Count > 0)
                                {
                                    for (int i = 0; i < OwnedWindows.Count; i++)
                                    {
                                        if (OwnedWindows[i].Title == "条件单设置")
                                        {
                                            ((ConditionSet)OwnedWindows[i]).loadData();
                                            break;
                                        }
                                    }
                                }
                            }, new object[] { });
                        }
                    }
                }

                // From here one chain picks a single branch. It tests command codes first and only
                // then error codes. So an error code such as ERR_ORDER_0001 on an ORDER reply is
                // handled in the ORDER branch and never reaches the branch for that code further
                // down.
                if (obj.code.Equals(CommandCode.ORDERSEARCH))
                {
                    do_ErrorOrderSearchData(obj);
                    // A failed order-list load first runs the error handler for that search, then
                    // calls do_loaddata_exception with a message telling the user the system will
                    // exit. The three true flags are passed the same way for every load failure.
                    do_loaddata_exception("委托数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                }
                else if (obj.code.Equals(CommandCode.FILLEDSEARCH))
                {
                    // Filled-trade load failures follow the same two steps as order-list failures.
                    do_ErrorFilledSearchData(obj);
                    do_loaddata_exception("成交数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                }
                else if (obj.code.Equals(CommandCode.ACCOUNTSEARCH))
                {
                    // The account, position, stop-loss list and condition list load failures only
                    // call do_loaddata_exception, with no search-specific handler first.
                    do_loaddata_exception("资金数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                }
                else if (obj.code.Equals(CommandCode.OPENDETAIL))
                {
                    do_loaddata_exception("持仓数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                }
                else if (obj.code.Equals(CommandCode.GETYINGSUNLIST))
                {
                    do_loaddata_exception("止损止盈设置数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                }
                else if (obj.code.Equals(CommandCode.GetConditionList))
                {
                    do_loaddata_exception("条件单设置数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                }
                else if (obj.code.Equals(CommandCode.MoneyApply))
                {
                    // For a failed funds request, only the first row of the window's
                    // moneyApplyDataList is checked. If that row is still in submit status it is
                    // marked failed, and the window shows a failure message. If the window is not
                    // open, nothing is shown.
                    Dispatcher.Invoke(() =>
                    {
                        if (OwnedWindows.Count > 0)
                        {
                            for (int i = 0; i < OwnedWindows.Count; i++)
                            {
                                if (OwnedWindows[i].Title == "出入金查询")
                                {
                                    MoneyApply moneyApply = (MoneyApply)OwnedWindows[i];

                                    if (moneyApply.moneyApplyDataList.Count > 0)
                                    {
                                        if (moneyApply.moneyApplyDataList[0].applyStatus == Constants.MONEY_APPLY_STATUS_SUBMIT)
                                        {
                                            moneyApply.moneyApplyDataList[0].applyStatus = Constants.MONEY_APPLY_STATUS_FAIL;
                                        }
                                    }

                                    ((MoneyApply)OwnedWindows[i]).showMessage("申请失败！");

                                    break;
                                }
                            }
                        }

                    }, new object[] { });

                }
                else if (obj.code == CommandCode.SETYINGSUN)
                {
                    // The whole block runs on the UI thread. It replaces items in
                    // yingsunsetDataList and calls into the child window.
                    Dispatcher.Invoke(() =>
                    {
                        // The entry is matched on localNo against the reply's local number. Equals
                        // is called on each entry's localNo, so an entry with a null localNo would
                        // throw here.
                        YingSunSetInfo yinsun = yingsunsetDataList.FirstOrDefault(p => p.localNo.Equals(obj.localSystemCode));
                        if (yinsun != null)
                        {
                            // The entry is put back as it was before the change, marked failed.
                            int index = yingsunsetDataList.IndexOf(yinsun);
                            // cloneYingSunSetInfo builds a new object from oldInfo. Writing it
                            // back at the same index keeps the entry's position in the list.
                            yinsun = yinsun.cloneYingSunSetInfo(yinsun.oldInfo);
                            yinsun.status = Utils.getYingSunSetStatusNameByCode("3");
                            yingsunsetDataList[index] = yinsun;
                        }

                        if (OwnedWindows.Count > 0)
                        {

                            for (int i = 0; i < OwnedWindows.Count; i++)
                            {
                                // This window is matched by Constants.OWNED_TITLE_YINGSUN rather
                                // than by a literal title.
                                if (OwnedWindows[i].Title == Constants.OWNED_TITLE_YINGSUN)
                                {
                                    // An empty currentYingsunNo means the window was creating a
                                    // new entry. In that case the first entry in the list is
                                    // marked failed. Otherwise the entry being edited is restored
                                    // from the window's oldInfo.
                                    if (Utils.isNull(((YingSunSet)OwnedWindows[i]).currentYingsunNo))
                                    {
                                        if (yingsunsetDataList.Count > 0)
                                        {
                                            yingsunsetDataList[0].status = Constants.YINGSUN_STATUS_FAIL;
                                        }

                                        ((YingSunSet)OwnedWindows[i]).showMessage("设置失败！");
                                    }
                                    else
                                    {
                                        // This second restore uses the window's own oldInfo. It
                                        // can replace an entry that was already restored by local
                                        // number above.
                                        yinsun = yingsunsetDataList.FirstOrDefault(p => p.yingsunNo == ((YingSunSet)OwnedWindows[i]).currentYingsunNo);

                                        if (yinsun != null)
                                        {
                                            int index = yingsunsetDataList.IndexOf(yinsun);
                                            yinsun = ((YingSunSet)OwnedWindows[i]).cloneYingSunSetInfo(((YingSunSet)OwnedWindows[i]).oldInfo);
                                            yinsun.status = Constants.YINGSUN_STATUS_FAIL;
                                            yingsunsetDataList[index] = yinsun;
                                        }

                                        ((YingSunSet)OwnedWindows[i]).showMessage("修改失败！");
                                    }

                                    break;
                                }
                            }
                        }

                    }, new object[] { });
                }
                else if (obj.code == CommandCode.DELYINGSUN)
                {
                    Dispatcher.Invoke(() =>
                    {
                        // showflag records whether a matching window showed the message. If no
                        // window with that title is open, a MessageBox shows it instead, so a
                        // failure is always reported.
                        bool showflag = false;

                        if (OwnedWindows.Count > 0)
                        {
                            for (int i = 0; i < OwnedWindows.Count; i++)
                            {
                                if (OwnedWindows[i].Title == "止损止盈设置")
                                {

                                    showflag = true;
                                    ((YingSunSet)OwnedWindows[i]).showMessage("撤消失败！");
                                    break;
                                }
                            }
                        }

                        if (!showflag)
                        {
                            // Being on the UI thread, this modal MessageBox blocks the synchronous
                            // Invoke, and so the caller, until the user closes it.
                            System.Windows.Forms.MessageBox.Show("撤消失败！");
                        }

                    }, new object[] { });

                }
                else if (obj.code == CommandCode.ConditionSet)
                {
                    Dispatcher.Invoke(() =>
                    {
                        bool showflag = false;

                        if (OwnedWindows.Count > 0)
                        {

                            for (int i = 0; i < OwnedWindows.Count; i++)
                            {
                                if (OwnedWindows[i].Title == "条件单设置")
                                {
                                    // An empty currentConditionNo means a new condition order was
                                    // being created. Otherwise the edited order is matched by
                                    // tjSequence and replaced at its index with a clone of the
                                    // window's oldInfo.
                                    if (Utils.isNull(((ConditionSet)OwnedWindows[i]).currentConditionNo))
                                    {
                                        // On create failure, the new order put first in
                                        // conditionDataList is marked failed.
                                        if (conditionDataList.Count > 0)
                                        {
                                            conditionDataList[0].tjStatus = Constants.CONDITION_ORDER_STATUS_FAIL;
                                        }

                                        ((ConditionSet)OwnedWindows[i]).showMessage("设置失败！");
                                    }
                                    else
                                    {
                                        // If no order has this tjSequence, the list is left
                                        // unchanged, but the failure message is still shown.
                                        ConditionOrderInfo conditionInfo = conditionDataList.FirstOrDefault(p => p.tjSequence == ((ConditionSet)OwnedWindows[i]).currentConditionNo);

                                        if (conditionInfo != null)
                                        {
                                            int index = conditionDataList.IndexOf(conditionInfo);
                                            conditionInfo = ((ConditionSet)OwnedWindows[i]).cloneConditionSetInfo(((ConditionSet)OwnedWindows[i]).oldInfo);
                                            conditionInfo.status = Constants.CONDITION_ORDER_STATUS_FAIL;
                                            conditionDataList[index] = conditionInfo;
                                        }

                                        ((ConditionSet)OwnedWindows[i]).showMessage("修改失败！");
                                    }

                                    // This is set only inside the matching window. Without a match
                                    // the loop runs to the end and the fallback MessageBox is
                                    // shown.
                                    showflag = true;

                                    break;
                                }
                            }
                        }

                        if (!showflag)
                        {
                            System.Windows.Forms.MessageBox.Show("设置失败！");
                        }

                    }, new object[] { });

                }
                else if (obj.code == CommandCode.ConditionDel)
                {
                    Dispatcher.Invoke(() =>
                    {
                        // Delete failures follow the same pattern: the first matching window shows
                        // the message, otherwise a MessageBox does.
                        bool showflag = false;

                        if (OwnedWindows.Count > 0)
                        {
                            for (int i = 0; i < OwnedWindows.Count; i++)
                            {
                                if (OwnedWindows[i].Title == "条件单设置")
                                {
                                    showflag = true;
                                    ((ConditionSet)OwnedWindows[i]).showMessage("删除失败！");

                                    break;
                                }
                            }
                        }

                        if (!showflag)
                        {
                            System.Windows.Forms.MessageBox.Show("删除失败！");
                        }

                    }, new object[] { });


                }
                else if (obj.code == CommandCode.CANCEL || obj.code == CommandCode.CANCELCAST)
                {
                    // An order already in TRADE_STATUS_YICHEDAN or TRADE_STATUS_YICHEYUDAN ends
                    // the method with no change, since its cancel has already taken effect.
                    // Otherwise only responseInfo is set and the status is kept.
                    if (orderInfo != null)
                    {
                        if (orderInfo.status.Equals(Constants.TRADE_STATUS_YICHEDAN) || orderInfo.status.Equals(Constants.TRADE_STATUS_YICHEYUDAN))
                        {
                            return;
                        }

                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0014_MSG;
                    }
                }
                else if (obj.code == CommandCode.ORDER || obj.code == CommandCode.ORDER002 || obj.code == CommandCode.ORDER003 || obj.code == CommandCode.ORDER004)
                {
                    if (orderInfo != null)
                    {
                        // The order is marked TRADE_STATUS_ZHILING_FAIL before the error code
                        // picks a message. An error code not listed below leaves the old
                        // responseInfo in place. ERR_ORDER_0001 overrides the status to
                        // TRADE_STATUS_ZIJIN_LESS.
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        if (obj.errorCode == ErrorCode.ERR_ORDER_0019)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0019_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0020)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0020_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0021)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0021_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0022)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0022_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0023)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0023_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0024)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0024_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0025)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0025_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0026)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0026_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0027)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0027_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0028)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0028_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0029)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0029_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0032)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0032_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0033)
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0033_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0001)
                        {
                            // Insufficient funds gets its own status, so its colour differs from
                            // other failures.
                            orderInfo.status = Constants.TRADE_STATUS_ZIJIN_LESS;
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0001_MSG;
                        }
                        else if (obj.errorCode == ErrorCode.ERR_LOGIN_0004)
                        {
                            orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                            orderInfo.responseInfo = ErrorCode.ERR_LOGIN_0004_MSG;
                        }
                        // The colour is derived once, after the final status is known. With
                        // ERR_ORDER_0001 it is the colour of TRADE_STATUS_ZIJIN_LESS; with any
                        // other code it is the colour of TRADE_STATUS_ZHILING_FAIL.
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                    }
                }
                else if (obj.code == CommandCode.MODIFY)
                {
                    Dispatcher.Invoke(() =>
                    {
                        // A failed modify only calls OrderSet.setBzq(true) on the UI thread. No
                        // order fields change here beyond the strategy flags set earlier.
                        OrderSet.setBzq(true);
                    }, new object[] { });

                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0001)
                {
                    // The branches from here on key on error code alone. They are reached only
                    // when the command code matched none of the branches above.
                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZIJIN_LESS;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0001_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0002)
                {
                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0002_MSG;
                    }
                    // do_connect_fail runs even when no order was found, so this error always
                    // reaches connection-failure handling.
                    do_connect_fail(1, "", true);
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0003)
                {
                    // The modal MessageBox runs inside a synchronous Invoke, so the order is
                    // updated only after the user closes the dialog.
                    Dispatcher.Invoke(() =>
                    {
                        System.Windows.Forms.MessageBox.Show(ErrorCode.ERR_ORDER_0003_MSG);
                    }, new object[] { });

                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0003_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0004)
                {
                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0004_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0005)
                {
                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0005_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0006)
                {
                    Dispatcher.Invoke(() =>
                    {
                        System.Windows.Forms.MessageBox.Show(ErrorCode.ERR_ORDER_0006_MSG);
                    }, new object[] { });

                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0006_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0007)
                {
                    Dispatcher.Invoke(() =>
                    {
                        System.Windows.Forms.MessageBox.Show(ErrorCode.ERR_ORDER_0007_MSG);
                    }, new object[] { });

                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0007_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0008)
                {
                    Dispatcher.Invoke(() =>
                    {
                        System.Windows.Forms.MessageBox.Show(ErrorCode.ERR_ORDER_0008_MSG);
                    }, new object[] { });

                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0008_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0009)
                {
                    Dispatcher.Invoke(() =>
                    {
                        System.Windows.Forms.MessageBox.Show(ErrorCode.ERR_ORDER_0009_MSG);
                    }, new object[] { });

                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0009_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0010)
                {
                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        // For ERR_ORDER_0010, a tradeNumber of exactly "0" gets a fixed message
                        // about a zero quantity. Any other value, including an empty one, gets
                        // ERR_ORDER_0010_MSG.
                        if (orderInfo.tradeNumber == "0")
                        {
                            orderInfo.responseInfo = "下单太快导致委托数量为零";
                        }
                        else
                        {
                            orderInfo.responseInfo = ErrorCode.ERR_ORDER_0010_MSG;
                        }

                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0011)
                {
                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0011_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0012)
                {
                    Dispatcher.Invoke(() =>
                    {
                        System.Windows.Forms.MessageBox.Show(ErrorCode.ERR_ORDER_0012_MSG);
                    }, new object[] { });

                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0012_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0013)
                {
                    Dispatcher.Invoke(() =>
                    {
                        System.Windows.Forms.MessageBox.Show(ErrorCode.ERR_ORDER_0013_MSG);
                    }, new object[] { });

                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0013_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0014)
                {
                    if (orderInfo != null)
                    {
                        // This matches the cancel branch above. An already-cancelled order ends
                        // the method unchanged.
                        if (orderInfo.status.Equals(Constants.TRADE_STATUS_YICHEDAN) || orderInfo.status.Equals(Constants.TRADE_STATUS_YICHEYUDAN))
                        {
                            return;
                        }

                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0014_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_ORDER_0015)
                {
                    Dispatcher.Invoke(() =>
                    {
                        System.Windows.Forms.MessageBox.Show(ErrorCode.ERR_ORDER_0015_MSG);
                    }, new object[] { });

                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0015_MSG;
                    }
                }
                else if (obj.errorCode == ErrorCode.ERR_SERVER_0001 || obj.errorCode == ErrorCode.ERR_SERVER_0002 || obj.errorCode == ErrorCode.ERR_SERVER_0003 || obj.errorCode == ErrorCode.ERR_SERVER_0005 || obj.errorCode == ErrorCode.ERR_SERVER_0006 || obj.errorCode == ErrorCode.ERR_SERVER_0007)
                {
                    // For this group of server errors, a matched order shows the general server
                    // message. The front connection is then marked TRADE_NETSTATUS_FAIL before
                    // do_connect_fail runs.
                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_SERVER_0000_MSG;
                    }

                    frontServerConnectionObj.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                    do_connect_fail(1, "", true);
                }
                else if (obj.errorCode == ErrorCode.ERR_SERVER_0009 || obj.errorCode == ErrorCode.ERR_SERVER_0010 || obj.errorCode == ErrorCode.ERR_SERVER_0011 || obj.errorCode == ErrorCode.ERR_SERVER_0012 || obj.errorCode == ErrorCode.ERR_SERVER_0013 || obj.errorCode == ErrorCode.ERR_SERVER_0014 || obj.errorCode == ErrorCode.ERR_SERVER_0015 || obj.errorCode == ErrorCode.ERR_SERVER_0016 || obj.errorCode == ErrorCode.ERR_SERVER_0017 || obj.errorCode == ErrorCode.ERR_SERVER_0018 || obj.errorCode == ErrorCode.ERR_SERVER_0021)
                {
                    // This second group of server errors reuses ERR_ORDER_0015's message, both in
                    // the dialog and on the order. The connection state is not changed.
                    Dispatcher.Invoke(() =>
                    {
                        System.Windows.Forms.MessageBox.Show(ErrorCode.ERR_ORDER_0015_MSG);
                    }, new object[] { });

                    if (orderInfo != null)
                    {
                        orderInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                        orderInfo.responseInfo = ErrorCode.ERR_ORDER_0015_MSG;
                    }
                }
                else
                {
                    // Fallback for replies that matched no branch above. Both strings start empty
                    // and are filled in only by the cases below.
                    String responseInfo = "";
                    String statusone = "";

                    // The common errors return early. The status becomes failed only for order
                    // commands. For any other command the order keeps its status.
                    if (obj.errorCode.Equals(ErrorCode.ERR_COMMON_0001) || obj.errorCode.Equals(ErrorCode.ERR_COMMON_0002))
                    {
                        if (obj.errorCode.Equals(ErrorCode.ERR_COMMON_0001))
                        {
                            responseInfo = CommonClassLib.ErrorCode.ERR_COMMON_0001_MSG;
                        }
                        else if (obj.errorCode.Equals(ErrorCode.ERR_COMMON_0002))
                        {
                            responseInfo = CommonClassLib.ErrorCode.ERR_COMMON_0002_MSG;
                        }

                        if (obj.code == CommandCode.ORDER || obj.code == CommandCode.ORDER002 || obj.code == CommandCode.ORDER003 || obj.code == CommandCode.ORDER004)
                        {
                            statusone = Constants.TRADE_STATUS_ZHILING_FAIL;
                        }

                        // When statusone stays empty, the status and colour are kept and only the
                        // message is written.
                        if (orderInfo != null)
                        {
                            if (!Utils.isNull(statusone))
                            {
                                orderInfo.status = statusone;
                                orderInfo.cellFontColor = Utils.getStatusColor(orderInfo.status);
                            }
                            orderInfo.responseInfo = responseInfo;
                        }

                        return;
                    }

                    if (orderInfo != null)
                    {
                        // For an order with chaodanFlag set, OrderSet.Imagesuccess(true,
                        // OrderSet.images) is called on the UI thread before the order fields are
                        // updated.
                        if (orderInfo.chaodanFlag)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                OrderSet.Imagesuccess(true, OrderSet.images);
                            }, new object[] { });

                        }
                    }

                    // This path searches WeiTuoDataList itself by localNo instead of using
                    // orderInfo. If the error code is none of those listed, status and
                    // responseInfo are written as empty strings, and the colour is derived from an
                    // empty status.
                    if (obj.code.Equals(CommandCode.ORDER) || obj.code.Equals(CommandCode.SYSTEMNOGET))//非常重要系统号
                    {
                        if (obj.errorCode.Equals(ErrorCode.ERR_ORDER_0000))
                        {
                            responseInfo = ErrorCode.ERR_ORDER_0000_MSG;
                            statusone = Constants.TRADE_STATUS_ZHILING_FAIL;
                        }
                        else if (obj.errorCode.Equals(ErrorCode.ERR_ORDER_0001))
                        {
                            responseInfo = ErrorCode.ERR_ORDER_0001_MSG;
                            statusone = Constants.TRADE_STATUS_ZIJIN_LESS;
                        }
                        else if (obj.errorCode.Equals(ErrorCode.ERR_COMMON_0001))
                        {
                            responseInfo = ErrorCode.ERR_COMMON_0001_MSG;
                            statusone = Constants.TRADE_STATUS_ZHILING_FAIL;
                        }

                        WeiTuoInfo weituoInfo = null;
                        int wdsize = WeiTuoDataList.Count;
                        // The search is linear and stops at the first order whose localNo equals
                        // the reply's local number.
                        for (int i = 0; i < wdsize; i++)
                        {
                            if (WeiTuoDataList[i].localNo == obj.localSystemCode)
                            {
                                weituoInfo = WeiTuoDataList[i];
                                break;
                            }
                        }

                        // No local match means the order is not yet in the list, so the reply is
                        // logged with a note and the method returns without changes.
                        if (weituoInfo == null)
                        {
                            errorMsgLog.log(LogLevel.IMPORTANT, obj.code + " ;localSystemCode=" + obj.localSystemCode + " ;systemCode=" + obj.systemCode + " ;errorcode=" + obj.errorCode + ";定单错误信息回来了，但是系统号信息还没来");
                            return;
                        }

                        weituoInfo.status = statusone;
                        weituoInfo.cellFontColor = Utils.getStatusColor(statusone);
                        weituoInfo.responseInfo = responseInfo;

                        // Only orders whose triggerCondition is ">=" or "<=" are looked up in
                        // triggeredOrderList. The first entry with the same systemNo is removed.
                        if (weituoInfo.triggerCondition.Equals(">=") || weituoInfo.triggerCondition.Equals("<="))
                        {

                            for (int i = 0; i < triggeredOrderList.Count; i++)
                            {
                                if (triggeredOrderList[i].systemNo.Equals(weituoInfo.systemNo))
                                {
                                    // The lock covers only the Remove. The scan over
                                    // triggeredOrderList and its Count are read outside it.
                                    lock (triggeredOrderList)
                                    {
                                        triggeredOrderList.Remove(triggeredOrderList[i]);
                                    }
                                    break;
                                }
                            }

                        }
                    }
                    else if (obj.code.Equals(CommandCode.CANCELCAST))
                    {
                        responseInfo = ErrorCode.ERR_ORDER_0014_MSG;
                        // The message is set only when an order was found. The status is left as
                        // it is.
                        if (orderInfo != null)
                        {
                            orderInfo.responseInfo = responseInfo;
                        }
                    }
                }
            }
            catch (ZDException zdex)
            {
                // ZDException and every other exception are logged with the target site, message
                // and stack, then swallowed.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, zdex.TargetSite + zdex.Message + zdex.StackTrace + zdex.ToString());
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }

        }

        /// <summary>
        /// excel下的单出错时回给excel：先回下单失败，再按下单回执的格式回该委托的当前信息
        /// </summary>
        private void saveBaoDanInfo(WeiTuoInfo weituoInfo)
        {
            try
            {
                // The reply is an @-separated string. It starts with the ORDER command code,
                // followed by localNo, systemNo, orderNo, jiaoyisuo_code, code, buy/sell,
                // tradeNumber, tradePrice, date, time and status. For localNo L1 with an empty
                // systemNo it begins with the ORDER code, then @L1@@, and the orderNo follows.
                string retStr = "";
                retStr += CommandCode.ORDER;
                retStr += "@" + weituoInfo.localNo;
                retStr += "@" + weituoInfo.systemNo;
                retStr += "@" + weituoInfo.orderNo;
                retStr += "@" + weituoInfo.jiaoyisuo_code;
                retStr += "@" + weituoInfo.code;
                // buySale is sent as whatever Utils.getBuySaleByName returns for the stored value,
                // not the raw field.
                retStr += "@" + Utils.getBuySaleByName(weituoInfo.buySale);
                retStr += "@" + weituoInfo.tradeNumber;
                retStr += "@" + weituoInfo.tradePrice;
                retStr += "@" + weituoInfo.date;
                retStr += "@" + weituoInfo.time;
                retStr += "@" + weituoInfo.status;
                // The failure notice goes out before the order string. Excel therefore receives
                // the failure first and the order's current fields second.
                doExcelRequestError(CommandCode.ORDER, "下单失败");
                sendMsgToExcel(retStr);
            }
            catch (Exception ex)
            {
                // Errors while building or sending are logged and swallowed. do_ErrorData carries
                // on with its remaining branches either way.
                logException(ex);
            }
        }

    }
}
