/*
 * Keeps the two order-entry panels in step, shows or hides shortcut letters on the query tab
 * headers, pops up alerts when a server connection status changes, and checks a custom strategy
 * before it is ordered. The panel copy is driven by the order-panel mode in xiadanInfo, remembered
 * in oldOrderModal, so data is copied only when that mode changes after it was first recorded. The
 * connection alerts consume per-server changed flags, turning each off once handled. The strategy
 * check looks up the strategy quote and each leg's contract, then tests login state and funds
 * records, returning false with a message on the first failing leg. Each method catches exceptions
 * and logs them instead of throwing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Net.Sockets;
using System.Security.Principal;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO.Ports;
using ClassLibrarySocket;
using System.Windows.Controls.Primitives;
using CybeRa.common;
using CTPInvoke;
using ActivityLibraryComFunction;
using CommonClassLib;
namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window 
    {
        #region Partial Code

        //复制下单面板数据
        private void copyOrderData() 
        {
            try
            {
                // Nothing can be compared or copied until the order settings are loaded.
                if (xiadanInfo == null)
                    return;
                // Repeated calls with the same mode are no-ops, so this is safe to call often.
                if (oldOrderModal == xiadanInfo.Normal_WeiTuo_Type)
                {
                    return;
                }
                // An empty oldOrderModal means no mode was recorded yet, so the first call only
                // stores the mode without copying; e.g. a first call seeing "左右" just records it.
                if (oldOrderModal == "")
                {
                    oldOrderModal = xiadanInfo.Normal_WeiTuo_Type;
                    return;
                }
                // The new mode is stored before copying, so a later call with the same mode
                // returns early even if the copy below throws.
                oldOrderModal = xiadanInfo.Normal_WeiTuo_Type;
                string jiaoyisuo1, jiaoyisuo2, commodity1, commodity2, heyue1, heyue2="";
                // In "左右" mode the values flow from the first panel to the controls suffixed 2; in
                // any other mode they flow back the other way.
                if (Utils.nvl(xiadanInfo.Normal_WeiTuo_Type) == "左右")
                {
                    // A null selection becomes an empty string, so ToString is never called on
                    // null.
                    jiaoyisuo1 = comboBox_Jiaoyisuo.SelectedValue == null ? "" : comboBox_Jiaoyisuo.SelectedValue.ToString();
                    commodity1 = comboBox_Commodity.SelectedValue == null ? "" : comboBox_Commodity.SelectedValue.ToString();
                    heyue1 = comboBox_Heyue.SelectedValue == null ? "" : comboBox_Heyue.SelectedValue.ToString();
                    // IsChecked is nullable; comparing to true maps an indeterminate state to
                    // unchecked on the target.
                    if (checkBox_Quick.IsChecked == true)
                    {
                        checkBox_Quick2.IsChecked = true;
                    }
                    else
                    {
                        checkBox_Quick2.IsChecked = false;
                    }
                    comboBox_Jiaoyisuo2.SelectedValue = jiaoyisuo1;
                    comboBox_Commodity2.SelectedValue = commodity1;
                    comboBox_Heyue2.SelectedValue = heyue1;
                    textBox_MaiMai2.Text = textBox_MaiMai.Text;
                    // The foreground is copied with the text so the target shows the same colour
                    // as the source.
                    textBox_MaiMai2.Foreground = textBox_MaiMai.Foreground;

                    textBox_Condition_Price2.Text = textBox_Condition_Price.Text;
                    textBox_JiaGe2.Text = textBox_JiaGe.Text;
                    textBox_ShuLiang2.Text = textBox_ShuLiang.Text;
                    // Price type and validity are copied by index, which assumes both combo boxes
                    // list the same items in the same order.
                    comboBox_Price_Type2.SelectedIndex = comboBox_Price_Type.SelectedIndex;
                    comboBox_Validate2.SelectedIndex = comboBox_Validate.SelectedIndex;
                    // The price-type handler is invoked directly with null sender and arguments so
                    // the target panel reacts to the copied index, which relies on that handler
                    // ignoring both; the quick-order logic is then rerun for the copied check
                    // state.
                    comboBox_Price_Type2_SelectionChanged(null, null);
                    do_quick2_checkbox_changed();
                }
                else
                {
                    // Mirror of the branch above, copying from the second panel back into the
                    // first.
                    jiaoyisuo2 = comboBox_Jiaoyisuo2.SelectedValue == null ? "" : comboBox_Jiaoyisuo2.SelectedValue.ToString();
                    commodity2 = comboBox_Commodity2.SelectedValue == null ? "" : comboBox_Commodity2.SelectedValue.ToString();
                    heyue2 = comboBox_Heyue2.SelectedValue == null ? "" : comboBox_Heyue2.SelectedValue.ToString();
                    if (checkBox_Quick2.IsChecked == true)
                    {
                        checkBox_Quick.IsChecked = true;
                    }
                    else
                    {
                        checkBox_Quick.IsChecked = false;
                    }
                    comboBox_Jiaoyisuo.SelectedValue = jiaoyisuo2;
                    comboBox_Commodity.SelectedValue = commodity2;
                    comboBox_Heyue.SelectedValue = heyue2;
                    textBox_MaiMai.Text = textBox_MaiMai2.Text;
                    textBox_MaiMai.Foreground = textBox_MaiMai2.Foreground;
                    textBox_Condition_Price.Text = textBox_Condition_Price2.Text;
                    textBox_JiaGe.Text = textBox_JiaGe2.Text;
                    textBox_ShuLiang.Text = textBox_ShuLiang2.Text;
                    comboBox_Price_Type.SelectedIndex = comboBox_Price_Type2.SelectedIndex;
                    comboBox_Validate.SelectedIndex = comboBox_Validate2.SelectedIndex;
                    comboBox_Price_Type_SelectionChanged(null, null);
                    do_quick_checkbox_changed();
                }
            }
            catch (Exception ex)
            {
                // On failure the panels may be partly updated while the new mode is already
                // stored.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "copyOrderData");
            }
        }

        //设置搜索区标签设置
        private void displaySerachQuickKey()
        {
            try
            {
                // When the shortcut-label flag is on, each header is restored from its Tag;
                // otherwise the leading characters are stripped.
                if (xiadanInfo.Normal_BiaoQian_QuickKey_Flag.Equals(Constants.FLAG_ON))
                {
                    for (int i = 0; i < tabControl_ChaXun.Items.Count; i++)
                    {
                        // An "F" anywhere in the header is taken as the sign that the shortcut is
                        // already shown.
                        if ((tabControl_ChaXun.Items[i] as TabItem).Header.ToString().IndexOf("F") < 0)//如果现实快捷键字母 且没显示快捷键 就显示
                        {
                            (tabControl_ChaXun.Items[i] as TabItem).Header = (tabControl_ChaXun.Items[i] as TabItem).Tag.ToString();
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < tabControl_ChaXun.Items.Count; i++)
                    {
                        // Removal drops the first two characters; e.g. a header "F2查询" becomes
                        // "查询".
                        if ((tabControl_ChaXun.Items[i] as TabItem).Header.ToString().IndexOf("F") >= 0)//如果显示快捷键 就去掉
                        {
                            (tabControl_ChaXun.Items[i] as TabItem).Header = (tabControl_ChaXun.Items[i] as TabItem).Header.ToString().Substring(2);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A null item from the TabItem cast or a null Tag ends up here.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "displaysearchquickkey");
            }
        }

        //提示连接状态
        private void alertConnectionChanged()
        {
            try
            {
                // The two server flags are handled independently, so both alerts can appear in one
                // call.
                if (server_hangqing_connection_status_changed_flag.Equals(Constants.FLAG_ON))
                {
                    // The voice option and any other method do nothing here; only the window
                    // option shows a popup.
                    if (xiadanInfo.Normal_NetStatus_Alert_Method.Equals(Constants.TRADE_NETSTATUS_ALERT_VOICE))
                    {

                    }
                    else if (xiadanInfo.Normal_NetStatus_Alert_Method.Equals(Constants.TRADE_NETSTATUS_ALERT_WINDOW))
                    {
                        // MessageBox.Show is modal, so the flag is reset only after the user
                        // closes the box.
                        System.Windows.Forms.MessageBox.Show("行情服务器" + server_hangqing_connection_status + "！");
                    }
                    else
                    {

                    }
                    // Resetting the flag means each status change alerts once, until something
                    // sets the flag on again.
                    server_hangqing_connection_status_changed_flag = Constants.FLAG_OFF;
                }
                if (server_trade_connection_status_changed_flag.Equals(Constants.FLAG_ON))
                {
                    if (xiadanInfo.Normal_NetStatus_Alert_Method.Equals(Constants.TRADE_NETSTATUS_ALERT_VOICE))
                    {

                    }
                    else if (xiadanInfo.Normal_NetStatus_Alert_Method.Equals(Constants.TRADE_NETSTATUS_ALERT_WINDOW))
                    {
                        // The trade message reads its status from frontServerConnectionObj rather
                        // than a field of this window.
                        System.Windows.Forms.MessageBox.Show("交易服务器" + frontServerConnectionObj.connection_status + "！");
                    }
                    else
                    {

                    }
                    server_trade_connection_status_changed_flag = Constants.FLAG_OFF;
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "alertconnectionchanged");
            }
        }

        //检查策略单的合约行情数据是否完整
        public bool checkSelfStrategyOrder(string code)
        {
            try
            {
                // An unknown code gives a null stockInfo, which skips every check and returns
                // true.
                StockInfo stockInfo = getStockInfoByCode(code);
                if (stockInfo != null)
                {
                    // Both a buy and a sale price must be present before any leg is examined.
                    if (Utils.isNull(stockInfo.buyPrice) || Utils.isNull(stockInfo.salePrice))
                    {
                        System.Windows.Forms.MessageBox.Show("您的自定义策略行情数据不完整，不能下单！");
                        errorMsgLog.log(LogLevel.SYSTEMERROR, "》》》您的自定义策略行情数据无，不能下单！");
                        return false;
                    }

                    // Legs are checked in list order and the first failure returns false, so later
                    // legs are not examined.
                    for (int i = 0; i < stockInfo.strategyInfo.selfList.Count; i++)
                    {
                        HeYueInfo heyueInfo = getHeyueInfoByCode(stockInfo.strategyInfo.selfList[i].code);
                        if (heyueInfo != null)
                        {
                            // Legs whose exchange code passes Utils.isInnerContractNew need the
                            // inner account; all other known legs need currentUser.
                            if (Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                            {

                                // This fails only when there is no inner user and InnerTradeFlag
                                // is off; either one is enough to pass.
                                if (Utils.isNull(currentUserInner) && !InnerTradeFlag)
                                {
                                    System.Windows.Forms.MessageBox.Show("您的自定义策略中包含国内市场合约" + heyueInfo.code + "，您还未登录国内市场，不能交易国内市场合约，请先点击菜单项内盘交易->开启内盘交易！");
                                    errorMsgLog.log(LogLevel.SYSTEMERROR, "》》》内盘不能下单：inneruser=" + currentUserInner + " InnerTradeFlag=" + InnerTradeFlag.ToString());
                                    return false;
                                }

                                // The funds check runs only when the leg has a currency and inner
                                // trading is on, and requires a ZiJinDataList entry with the same
                                // currencyNo; e.g. a leg with currencyNo "CNY" and no such entry
                                // returns false.
                                if (!Utils.isNull(heyueInfo.currencyNo) && InnerTradeFlag)
                                {
                                    ZiJinInfo ziji = (from p in ZiJinDataList where p.currencyNo == heyueInfo.currencyNo select p).FirstOrDefault();
                                    if (ziji == null)
                                    {
                                        System.Windows.Forms.MessageBox.Show("您的自定义策略中包含当前账户不能交易的合约，请重新选择合约或者开通" + heyueInfo.currencyName + "账户后再下单！");
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                if (Utils.isNull(currentUser))
                                {
                                    System.Windows.Forms.MessageBox.Show("您还未登录国外市场，不能交易国外市场合约" + heyueInfo.code + "，请先点击菜单项外盘交易->开启外盘交易！");
                                    return false;
                                }

                                // Unlike the inner branch, this funds check does not depend on a
                                // trading flag.
                                if (!Utils.isNull(heyueInfo.currencyNo))
                                {
                                    ZiJinInfo ziji = (from p in ZiJinDataList where p.currencyNo == heyueInfo.currencyNo select p).FirstOrDefault();
                                    if (ziji == null)
                                    {
                                        System.Windows.Forms.MessageBox.Show("您的自定义策略中包含当前账户不能交易的合约，请重新选择合约或者开通" + heyueInfo.currencyName + "账户后再下单！");
                                        return false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A leg whose contract is not found gets the inner login check only
                            // while InnerLoginFlag is false; otherwise it passes unchecked.
                            if (InnerLoginFlag == false)
                            {
                                if (Utils.isNull(currentUserInner) && !InnerTradeFlag)
                                {
                                    System.Windows.Forms.MessageBox.Show("您的自定义策略中包含国内市场合约，您还未登录国内市场，不能交易国内市场合约，请先点击菜单项内盘交易->开启内盘交易！");
                                    errorMsgLog.log(LogLevel.SYSTEMERROR, "》》》内盘不能下单：inneruser=" + currentUserInner + " InnerTradeFlag=" + InnerTradeFlag.ToString());
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is treated as a failed check, so no order goes ahead.
                logException(ex);
                return false;
            }
            // Reached when every leg passes or the strategy quote was not found.
            return true;
        }
        #endregion
    }
}
