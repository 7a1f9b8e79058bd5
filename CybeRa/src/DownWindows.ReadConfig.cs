/*
 * Fills the controls of the DownWindows settings window from the string settings held in
 * xiadanInfo, and provides the matching encoding for writing check box states back.
 * readConfigToTxt goes through the settings section by section. Text boxes receive the stored
 * string as is. Combo boxes are set by searching their items for one whose content text equals the
 * stored string. Check boxes are ticked when the stored flag is exactly "1". getCheckedValue turns
 * a check box state into "1" or "0", so a "1" read here comes back as "1" when the box is still
 * ticked.
 */
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ClassLibraryGlobalValue;
using ClassLibrarySocket;
using CommonClassLib;
using CommonFunction;
using Microsoft.Win32;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// DownWindows.xaml 的交互逻辑
    /// </summary>
    public partial class DownWindows : Window
    {
        /// <summary>
        /// Call it only after xiadanInfo is populated and the window's controls exist, because
        /// every statement dereferences xiadanInfo and a named control. It only moves controls
        /// toward the stored state. Check boxes are set to true and never to false, and a combo box
        /// changes only when an item matches. A control whose stored value is not "1", or has no
        /// matching item, keeps the state it had before the call.
        /// </summary>
        private void readConfigToTxt()
        {
            // The position and lock-minutes strings are copied without parsing or validation. The
            // lock-minutes box is filled whether or not the lock flag further down is on.
            textBox_Normal_Price_Position.Text = xiadanInfo.Normal_Price_Position;
            textBox_Normal_LockSystem_Minutes.Text = xiadanInfo.Normal_LockSystem_Minutes;

            //默认价格
            for (int i = 0; i < comboBox_Normal_Default_Price.Items.Count; i++)
            {
                // The match uses exact, case-sensitive string equality on each item's Content text
                // and stops at the first hit. For example, with items "A", "B", "C" and a stored
                // value "B", the loop reaches i = 1, sets SelectedIndex to 1 and breaks. Every
                // item must be a ComboBoxItem with non-null Content, or the cast or the ToString
                // call throws.
                if(((System.Windows.Controls.ComboBoxItem)comboBox_Normal_Default_Price.Items[i]).Content.ToString() == xiadanInfo.Normal_Default_Price)
                {
                    comboBox_Normal_Default_Price.SelectedIndex = i;
                    break;
                }
            }


            //盘口网络显示
            for (int i = 0; i < comboBox_Normal_NetStatus_Alert_Method.Items.Count; i++)
            {
                // This uses the same first-match lookup. A stored value that equals no item's
                // text, including null, leaves the current selection unchanged.
                if (((System.Windows.Controls.ComboBoxItem)comboBox_Normal_NetStatus_Alert_Method.Items[i]).Content.ToString() == xiadanInfo.Normal_NetStatus_Alert_Method)
                {
                    comboBox_Normal_NetStatus_Alert_Method.SelectedIndex = i;
                    break;
                }
            }


            //平仓清仓默认方式
            for (int i = 0; i < comboBox_Normal_PingCang_Cancel_Method.Items.Count; i++)
            {
                // Duplicate item texts cannot be told apart here, because the break always picks
                // the lowest index with that text.
                if (((System.Windows.Controls.ComboBoxItem)comboBox_Normal_PingCang_Cancel_Method.Items[i]).Content.ToString() == xiadanInfo.Normal_PingCang_Cancel_Method)
                {
                    comboBox_Normal_PingCang_Cancel_Method.SelectedIndex = i;
                    break;
                }
            }

            //驰仓默认方式
            for (int i = 0; i < comboBox_Normal_Status_ChiCang_Method.Items.Count; i++)
            {
                // The comparison is on the displayed Content text, not on an index or tag.
                // Renaming an item in the XAML therefore breaks the mapping for values that are
                // already stored.
                if (((System.Windows.Controls.ComboBoxItem)comboBox_Normal_Status_ChiCang_Method.Items[i]).Content.ToString() == xiadanInfo.Normal_Status_ChiCang_Method)
                {
                    comboBox_Normal_Status_ChiCang_Method.SelectedIndex = i;
                    break;
                }
            }

            //委托类型
            for (int i = 0; i < comboBox_Normal_WeiTuo_Type.Items.Count; i++)
            {
                // This is the last of the normal-settings combo boxes that are restored by text
                // search.
                if (((System.Windows.Controls.ComboBoxItem)comboBox_Normal_WeiTuo_Type.Items[i]).Content.ToString() == xiadanInfo.Normal_WeiTuo_Type)
                {
                    comboBox_Normal_WeiTuo_Type.SelectedIndex = i;
                    break;
                }
            }

            //平仓时自动匹配持仓
            if (xiadanInfo.Normal_Auto_Fit_PingCang_Flag == "1")
            {
                // Flags are strings, and only the exact value "1" counts as on. Values such as
                // "0", "", null, "true" or " 1" all leave the box as it was.
                checkBox_Normal_Auto_Fit_PingCang_Flag.IsChecked = true;
            }

            //自动登录监控，
            if (xiadanInfo.Normal_Auto_Login_JianKong_Flag == "1")
            {
            }

            //自动升级
            if (xiadanInfo.Normal_Auto_Update_Flag == "1")
            {
                checkBox_Normal_Auto_Update_Flag.IsChecked = true;
            }
            
            //报价串启用快捷键
            if (xiadanInfo.Normal_BiaoQian_QuickKey_Flag == "1")
            {
                checkBox_Normal_BiaoQian_QuickKey_Flag.IsChecked = true;
            }
            //行情和持仓自动定位企业报价
            if (xiadanInfo.Normal_Click_HangQingOrChiCang_AutoFill_Flag == "1")
            {
                checkBox_Normal_Click_HangQingOrChiCang_AutoFill_Flag.IsChecked = true;
            }
            //一户通数据双击撤单
            if (xiadanInfo.Normal_DoubleClick_Cancel_WeiTuo_Flag == "1")
            {
                checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag.IsChecked = true;
            }
            //行情双击启用默认开仓
            if (xiadanInfo.Normal_DoubleClick_Default_KaiCang_Flag == "1")
            {
                checkBox_Normal_DoubleClick_Default_KaiCang_Flag.IsChecked = true;
            }
            //行情双击买入卖出可用
            if (xiadanInfo.Normal_DoubleClick_Get_BuySale_Quantity_Flag == "1")
            {
                checkBox_Normal_DoubleClick_Get_BuySale_Quantity_Flag.IsChecked = true;
            }
            //合约变动时自动带入PRICE（左）
            if (xiadanInfo.Normal_HeYueChange_PriceChange_Flag == "1")
            {
                checkBox_Normal_HeYueChange_PriceChange_Flag.IsChecked = true;
            }
            //合约切换行情自动定位
            if (xiadanInfo.Normal_HeYueChanged_HangQingSelected_Flag == "1")
            {
                checkBox_Normal_HeYueChanged_HangQingSelected_Flag.IsChecked = true;
            }
            //浮盈超日自动撤单
            if (xiadanInfo.Normal_KaiMan_Auto_Cancel_Flag == "1")
            {
                checkBox_Normal_KaiMan_Auto_Cancel_Flag.IsChecked = true;
            }
            //快捷交易与页面TAB同步
            if (xiadanInfo.Normal_LeftRight_Equal_Tab_Flag == "1")
            {
                checkBox_Normal_LeftRight_Equal_Tab_Flag.IsChecked = true;
            }
            //开启程序锁屏和启用计时锁屏
            if (xiadanInfo.Normal_LockSystem_Flag == "1")
            {
                // The lock flag and the lock-minutes text box are restored independently. A
                // minutes value is shown even when this flag is off.
                checkBox_Normal_LockSystem_Flag.IsChecked = true;
            }
            //浮盈超额自动撤单
            if (xiadanInfo.Normal_PingCang_Auto_Cancel_Flag == "1")
            {
                checkBox_Normal_PingCang_Auto_Cancel_Flag.IsChecked = true;
            }
            //启用平开超价撤单
            if (xiadanInfo.Normal_PingKai_Beyond_Flag == "1")
            {
                checkBox_Normal_PingKai_Beyond_Flag.IsChecked = true;
            }
            //快捷交易与页面TAB同步
            if (xiadanInfo.Normal_UpDown_Equal_Tab_Flag == "1")
            {
                checkBox_Normal_UpDown_Equal_Tab_Flag.IsChecked = true;
            }
            //启用委托双排显示
            if (xiadanInfo.Normal_WeiTuo_Double_Display_Flag == "1")
            {
            }
            //委托列表与行情列表同向/异向变色显示
            if (xiadanInfo.Normal_WeiTuo_HangQing_SamePrice_Flag == "1")
            {
                checkBox_Normal_WeiTuo_HangQing_SamePrice_Flag.IsChecked = true;
            }
            //下单顺便委托
            if (xiadanInfo.Normal_XiaDan_Go_WeiTuo_Flag == "1")
            {
                checkBox_Normal_XiaDan_Go_WeiTuo_Flag.IsChecked = true;
            }
            //报价为0可以成交
            if (xiadanInfo.Normal_Zeor_WeiTuoPrice_Can_Trade_Flag == "1")
            {
                checkBox_Normal_Zeor_WeiTuoPrice_Can_Trade_Flag.IsChecked = true;
            }

            //交易窗口透明度
            double opacity = 0.0;
            // Null and empty are both excluded before parsing, so an absent setting leaves opacity
            // at 0.0 and nothing is passed to Utils.PaseDouble.
            if (xiadanInfo.Normal_Window_TouMingDu != null && xiadanInfo.Normal_Window_TouMingDu != "")
            {
                opacity = Utils.PaseDouble(xiadanInfo.Normal_Window_TouMingDu);
            }

            //订单已报撤通知
            if (xiadanInfo.Normal_Ordered_Notice_Flag == "1") 
            {
                // The order notice flags (reported, filled, cancelled) each map to their own check
                // box with the same "1" rule.
                checkBox_Normal_Ordered_Notice_Flag.IsChecked = true;
            }
            //订单全部成交通知
            if (xiadanInfo.Normal_Filled_Notice_Flag == "1")
            {
                checkBox_Normal_Filled_Notice_Flag.IsChecked = true;
            }
            //订单已撤单通知
            if (xiadanInfo.Normal_Canceled_Notice_Flag == "1")
            {
                checkBox_Normal_Canceled_Notice_Flag.IsChecked = true;
            }
            //F5自动刷新委托/持仓窗口数据
            if (xiadanInfo.Normal_OrderData_Keep_Flag == "1")
            {
                // Each check box name mirrors its xiadanInfo field name, so adding a setting means
                // adding a field, a control and a block like this one.
                checkBox_Normal_OrderData_Keep_Flag.IsChecked = true;
            }
            //委托违约自动填入‘默认量’
            if (xiadanInfo.Normal_AutoFill_UseDefaultNumber_Flag == "1")
            {
                checkBox_Normal_AutoFill_UseDefaultNumber_Flag.IsChecked = true;
            }
            //交易错误通知
            if (xiadanInfo.Normal_ErrorInfo_Notice_Flag == "1")
            {
                checkBox_Normal_ErrorInfo_Notice_Flag.IsChecked = true;
            }
            //全部成交通知
            if (xiadanInfo.Normal_FilledInfo_Notice_Flag == "1")
            {
                checkBox_Normal_FilledInfo_Notice_Flag.IsChecked = true;
            }
            //启用消息原文显示
            if (xiadanInfo.Normal_ShowMsg_Flag == "1")
            {
                checkBox_Normal_ShowMsg_Flag.IsChecked = true;
            }
            //平仓自动导向委托
            if (xiadanInfo.Normal_Order_AutoDirect_Flag == "1")
            {
                checkBox_Normal_Order_AutoDirect_Flag.IsChecked = true;
            }
            //修改撤单已报成功通知
            if (xiadanInfo.Normal_Modify_Notice_Flag == "1")
            {
                checkBox_Normal_Modify_Notice_Flag.IsChecked = true;
            }
            //启用下单平仓
            if (xiadanInfo.Normal_Strategy_AutoPingCang_Flag == "1")
            {
                checkBox_Normal_Strategy_AutoPingCang_Flag.IsChecked = true;
            }
            //伦交所品种合约托管期转移提示
            if (xiadanInfo.Normal_LME_HoldNotice_Flag == "1")
            {
                checkBox_Normal_LME_HoldNotice_Flag.IsChecked = true;
            }
            //开启下单确认提示
            if (xiadanInfo.Normal_Order_ConfirmButton_Flag == "1")
            {
                checkBox_Normal_Order_ConfirmButton_Flag.IsChecked = true;
            }

            // Unlike the combo boxes above, this one is set through its Text property rather than
            // by index. The literal "无默认" is used whenever Utils.isNull reports the stored type as
            // missing.
            if (!Utils.isNull(xiadanInfo.Normal_DefaultOrder_Type))
            {
                comboBox_Normal_DefaultOrder_Type.Text = xiadanInfo.Normal_DefaultOrder_Type;
            }
            else {
                comboBox_Normal_DefaultOrder_Type.Text = "无默认";
            }

            //自动维护账户内持仓两条明细
            if (xiadanInfo.Normal_InnerHold_TwoRecord_Flag == "1")
            {
                checkBox_Normal_InnerHold_TwoRecord_Flag.IsChecked = true;
            }
            //亏损超额自动强平
            if (xiadanInfo.Normal_KuiSun_AutoForceClose_Flag == "1")
            {
                // Besides the check box, this branch sets the window-level
                // KuiSun_AutoForceClose_Flag field and copies the loss threshold amount. When the
                // flag is off, this method touches neither that field nor the amount text box.
                KuiSun_AutoForceClose_Flag = true;

                checkBox_Normal_KuiSun_AutoForceClose_Flag.IsChecked = true;
                textBox_Normal_KuiSun_Money.Text = xiadanInfo.Normal_KuiSun_Money;
            }

            //开启价格自动格式化
            if (xiadanInfo.Normal_Price_AutoFormat_Flag == "1" || xiadanInfo.Normal_Price_AutoFormat_Flag == "")
            {
                checkBox_Normal_Price_AutoFormat_Flag.IsChecked = true;
            }
            #region 快捷交易配置
            //1.备卖+AA
            textBox_BuyPrice_Sale_1.Text = xiadanInfo.quick_Sale_BuyPrice_1;
            // Each quick-trade slot maps one to one from a numbered xiadanInfo field to a numbered
            // text box. The sale/buy and difference groups have three slots, while the price-level
            // and same-direction groups below have four.
            textBox_BuyPrice_Sale_2.Text = xiadanInfo.quick_Sale_BuyPrice_2;
            textBox_BuyPrice_Sale_3.Text = xiadanInfo.quick_Sale_BuyPrice_3;

            //2.备买+A
            textBox_SalePrice_Buy_1.Text = xiadanInfo.quick_Buy_SalePrice_1;
            textBox_SalePrice_Buy_2.Text = xiadanInfo.quick_Buy_SalePrice_2;
            textBox_SalePrice_Buy_3.Text = xiadanInfo.quick_Buy_SalePrice_3;


            //3.差价+B/+C
            textBox_Beyond_Diff_1.Text = xiadanInfo.quick_SaleBuy_BuySale_Beyond_1;
            textBox_Beyond_Diff_2.Text = xiadanInfo.quick_SaleBuy_BuySale_Beyond_2;
            textBox_Beyond_Diff_3.Text = xiadanInfo.quick_SaleBuy_BuySale_Beyond_3;


            //b1:买一 b2:买二 b3:买三 b4:买四
            textBox_BuyPrice_Buy_1.Text = xiadanInfo.quick_Buy_BuyPrice_1;
            // The buy-level boxes take the four quick_Buy_BuyPrice values in order, slot n to box
            // n.
            textBox_BuyPrice_Buy_2.Text = xiadanInfo.quick_Buy_BuyPrice_2;
            textBox_BuyPrice_Buy_3.Text = xiadanInfo.quick_Buy_BuyPrice_3;
            textBox_BuyPrice_Buy_4.Text = xiadanInfo.quick_Buy_BuyPrice_4;
            //s1:卖一 s2:卖二 s3:卖三 s4:卖四
            textBox_SalePrice_Sale_1.Text = xiadanInfo.quick_Sale_SalePrice_1;
            // The sale-level boxes follow the same slot n to box n order as the buy levels.
            textBox_SalePrice_Sale_2.Text = xiadanInfo.quick_Sale_SalePrice_2;
            textBox_SalePrice_Sale_3.Text = xiadanInfo.quick_Sale_SalePrice_3;
            textBox_SalePrice_Sale_4.Text = xiadanInfo.quick_Sale_SalePrice_4;
            //pc+2  +1  0   -1  -2
            textBox_Beyond_Same_1.Text = xiadanInfo.quick_BuyBuy_SaleSale_Beyond_1;
            // These four same-direction values are copied as raw strings; no sign or range is
            // checked.
            textBox_Beyond_Same_2.Text = xiadanInfo.quick_BuyBuy_SaleSale_Beyond_2;
            textBox_Beyond_Same_3.Text = xiadanInfo.quick_BuyBuy_SaleSale_Beyond_3;
            textBox_Beyond_Same_4.Text = xiadanInfo.quick_BuyBuy_SaleSale_Beyond_4;

            // The stored value is written first and then replaced with "1" whenever Utils.isNull
            // accepts it. A missing rate quantity therefore shows as "1", not as whatever an empty
            // or null value would display.
            textBox_RateQuantity.Text = xiadanInfo.quick_RateQuantity;
            if (Utils.isNull(xiadanInfo.quick_RateQuantity))
            {
                textBox_RateQuantity.Text = "1";
            }

            //F11撤销开仓 
            textBox_Quick_Cancel_KaiCang.Text = xiadanInfo.quick_Cancel_KaiCang;

            //F12撤销平仓 
            textBox_Quick_Cancel_PingCang.Text = xiadanInfo.quick_Cancel_PingCang;

            // The quick-cancel method uses the same exact-text, first-match search as the
            // normal-settings combo boxes.
            for (int i = 0; i < ComboBox_Quick_Cancel_Method.Items.Count; i++)
            {
                if (((System.Windows.Controls.ComboBoxItem)ComboBox_Quick_Cancel_Method.Items[i]).Content.ToString() == xiadanInfo.quick_Cancel_Method)
                {
                    ComboBox_Quick_Cancel_Method.SelectedIndex = i;
                    break;
                }
            }

            // The quick close method is restored the same way. A value absent from the item list
            // keeps the previous selection.
            for (int i = 0; i < ComboBox_Quick_PingCang_Method.Items.Count; i++)
            {
                if (((System.Windows.Controls.ComboBoxItem)ComboBox_Quick_PingCang_Method.Items[i]).Content.ToString() == xiadanInfo.quick_PingCang_Method)
                {
                    ComboBox_Quick_PingCang_Method.SelectedIndex = i;
                    break;
                }
            }

            //强仓时平仓区返
            if (xiadanInfo.quick_PingCang_QuFan_Flag == "1")
            {
                // The box named ..._QuFang_Flag is driven by the field quick_PingCang_QuFan_Flag,
                // so the two names must be kept paired when either is changed.
                checkBox_Quick_PingCang_QuFang_Flag.IsChecked = true;
            }

            //连续开仓
            if (xiadanInfo.quick_PingCang_LianXu_KaiCang_Flag == "1")
            {
                checkBox_Quick_PingCang_LianXu_KaiCang_Flag.IsChecked = true;
            }

            #endregion
            #region 其它
            //默认切换键
            if (xiadanInfo.Others_Default_ChangeKey_Flag == "1")
            {
                // The two change-key radio buttons are handled by separate ifs, not an if/else.
                // When both flags are "1", both assignments run and the Set button is assigned
                // last.
                radioButton_Others_Default_ChangeKey_Flag.IsChecked = true;
            }
            if (xiadanInfo.Others_Set_ChangeKey_Flag == "1")
            {
                radioButton_Others_Set_ChangeKey_Flag.IsChecked = true;
            }
            else
            {

            }
            // The custom change-key text is filled whatever the radio flags say.
            textBox_Others_Set_ChangeKey.Text = xiadanInfo.Others_Set_ChangeKey;

            //取消挂单
            textBox_Others_Quick_Cancel_By_SystemCode_Key.Text = xiadanInfo.Others_Quick_Cancel_By_SystemCode_Key;
          
            //条件单
            textBox_Others_Quick_Condition_BuyPrice.Text = xiadanInfo.Others_Quick_Condition_BuyPrice;
            textBox_Others_Quick_Condition_CurrPrice.Text = xiadanInfo.Others_Quick_Condition_CurrPrice;
            textBox_Others_Quick_Condition_LessThan.Text = xiadanInfo.Others_Quick_Condition_LessThan;
            textBox_Others_Quick_Condition_MoreThan.Text = xiadanInfo.Others_Quick_Condition_MoreThan;
            textBox_Others_Quick_Condition_SalePrice.Text = xiadanInfo.Others_Quick_Condition_SalePrice;

            //常规交易
            textBox_Others_Quick_Normal_Buy.Text = xiadanInfo.nomal_Buy ;
            // The PingJin box below is filled from nomal_PingCang_Today rather than from a field
            // of the same name. The other normal-trade keys map name for name.
            textBox_Others_Quick_Normal_KaiCang.Text = xiadanInfo.nomal_KaiCang;
            textBox_Others_Quick_Normal_PingCang.Text = xiadanInfo.nomal_PingCang;
            textBox_Others_Quick_Normal_PingJin.Text = xiadanInfo.nomal_PingCang_Today;
            textBox_Others_Quick_Normal_Sale.Text = xiadanInfo.nomal_Sale;
            // This Normal_ setting is restored inside the Others block, next to the trade keys.
            textBox_Normal_ChangeFocus.Text =xiadanInfo.Normal_ChangeFocus;

            //清仓+
            textBox_Others_Quick_QingCang.Text = xiadanInfo.Others_Quick_QingCang;
            textBox_Others_Quick_QingCang_Beyond_Number.Text = xiadanInfo.Others_Quick_QingCang_Beyond_Number;

            // The remaining Others flags use the same rule: only "1" ticks the box.
            if (xiadanInfo.Others_Quick_DanTui_AutoHidden_ZuHe_Flag == "1")
            {
                checkBox_Others_Quick_DanTui_AutoHidden_ZuHe_Flag.IsChecked = true;
            }

            if (xiadanInfo.Others_Quick_QingCang_AutoCancel_Flag == "1")
            {
                checkBox_Others_Quick_QingCang_AutoCancel_Flag.IsChecked = true;
            }

            if (xiadanInfo.Others_Quick_Trade_Search_KeyChange_Flag == "1")
            {
                checkBox_Others_Quick_Trade_Search_KeyChange_Flag.IsChecked = true;
            }

            //清仓优先使用
            for (int i = 0; i < comboBox_Others_Quick_QingCang_Price_Type.Items.Count; i++)
            {
                // The close-out price type combo box is matched by item text like the others.
                if (((System.Windows.Controls.ComboBoxItem)comboBox_Others_Quick_QingCang_Price_Type.Items[i]).Content.ToString() == xiadanInfo.Others_Quick_QingCang_Price_Type)
                {
                    comboBox_Others_Quick_QingCang_Price_Type.SelectedIndex = i;
                    break;
                }
            }
            #endregion

            #region 移动止损
            //移动止损自动追价
             if (xiadanInfo.Auto_ZhuiJia_Quick_TaoLi_Auto_ZhuiJia_Flag == "1") {
                // The trailing-stop auto-chase flag follows the same "1" rule.
                checkBox_Auto_ZhuiJia_Quick_TaoLi_Auto_ZhuiJia_Flag.IsChecked = true ;
            }
             //盈利时自动追价
             for (int i = 0; i < comboBox_Auto_ZhuiJia_KaiCang_Method.Items.Count; i++)
             {
                 // The open side has a method combo box and an order-price combo box, and the
                 // close side has the same pair. All four are restored by exact text match.
                 if (((System.Windows.Controls.ComboBoxItem)comboBox_Auto_ZhuiJia_KaiCang_Method.Items[i]).Content.ToString() == xiadanInfo.Auto_ZhuiJia_KaiCang_Method)
                 {
                     comboBox_Auto_ZhuiJia_KaiCang_Method.SelectedIndex = i;
                     break;
                 }
             }

             for (int i = 0; i < comboBox_Auto_ZhuiJia_KaiCang_XiaDan_Price.Items.Count; i++)
             {
                 // Selecting the open-side price does not depend on the open-side method; each
                 // combo box is looked up on its own.
                 if (((System.Windows.Controls.ComboBoxItem)comboBox_Auto_ZhuiJia_KaiCang_XiaDan_Price.Items[i]).Content.ToString() == xiadanInfo.Auto_ZhuiJia_KaiCang_XiaDan_Price)
                 {
                     comboBox_Auto_ZhuiJia_KaiCang_XiaDan_Price.SelectedIndex = i;
                     break;
                 }
             }

             for (int i = 0; i < comboBox_Auto_ZhuiJia_PingCang_Method.Items.Count; i++)
             {
                 // The close-side method and price use the same lookup, against their own stored
                 // values.
                 if (((System.Windows.Controls.ComboBoxItem)comboBox_Auto_ZhuiJia_PingCang_Method.Items[i]).Content.ToString() == xiadanInfo.Auto_ZhuiJia_PingCang_Method)
                 {
                     comboBox_Auto_ZhuiJia_PingCang_Method.SelectedIndex = i;
                     break;
                 }
             }

             for (int i = 0; i < comboBox_Auto_ZhuiJia_PingCang_XiaDan_Price.Items.Count; i++)
             {
                 if (((System.Windows.Controls.ComboBoxItem)comboBox_Auto_ZhuiJia_PingCang_XiaDan_Price.Items[i]).Content.ToString() == xiadanInfo.Auto_ZhuiJia_PingCang_XiaDan_Price)
                 {
                     comboBox_Auto_ZhuiJia_PingCang_XiaDan_Price.SelectedIndex = i;
                     break;
                 }
             }

             // Each open/close pair has a beyond-number, an interval-time and a range text box.
             // All six are copied as strings with no range checks at this point.
             textBox_Auto_ZhuiJia_KaiCang_Beyond_Number.Text = xiadanInfo.Auto_ZhuiJia_KaiCang_Beyond_Number; ;
             textBox_Auto_ZhuiJia_KaiCang_Inteval_Time.Text = xiadanInfo.Auto_ZhuiJia_KaiCang_Inteval_Time;
             textBox_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei.Text = xiadanInfo.Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei;
             textBox_Auto_ZhuiJia_PingCang_Beyond_Number.Text = xiadanInfo.Auto_ZhuiJia_PingCang_Beyond_Number;
             textBox_Auto_ZhuiJia_PingCang_Inteval_Time.Text = xiadanInfo.Auto_ZhuiJia_PingCang_Inteval_Time;
             textBox_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei.Text = xiadanInfo.Auto_ZhuiJia_PingCang_ZhuiJia_FanWei;

            #endregion
             #region 风险控制
             // The risk price ranges and the maximum order number are copied verbatim. This method
             // enforces no bounds on them.
             textBox_Risk_Quick_KaiCang_Price_FanWei.Text = xiadanInfo.Risk_Quick_KaiCang_Price_FanWei;
             textBox_Risk_Quick_KaiCang_WeiTuo_Curr_Price_FanWei.Text = xiadanInfo.Risk_Quick_KaiCang_WeiTuo_Curr_Price_FanWei;
             textBox_Risk_Quick_PingCang_Price_FanWei.Text = xiadanInfo.Risk_Quick_PingCang_Price_FanWei;
             textBox_Risk_Quick_PingCang_WeiTuo_Curr_Price_FanWei.Text = xiadanInfo.Risk_Quick_PingCang_WeiTuo_Curr_Price_FanWei;
             textBox_Risk_Quick_XiaDan_Max_Number.Text = xiadanInfo.Risk_Quick_XiaDan_Max_Number;

             // The risk flags, like all others, only ever switch their boxes on.
             if (xiadanInfo.Risk_Beyond_Protect_Flag == "1")
             {
                 checkBox_Risk_Beyond_Protect_Flag.IsChecked = true;
             }

             if (xiadanInfo.Risk_Cancel_Confirm_Flag == "1")
             {
                 checkBox_Risk_Cancel_Confirm_Flag.IsChecked = true;
             }

             if (xiadanInfo.Risk_Quick_XiaDan_Confirm_Flag == "1")
             {
                 checkBox_Risk_Quick_XiaDan_Confirm_Flag.IsChecked = true;
             }

             if (xiadanInfo.Risk_XiaDan_Clear_MaiMai_Flag == "1")
             {
                 checkBox_Risk_XiaDan_Clear_MaiMai_Flag.IsChecked = true;
             }

             if (xiadanInfo.Risk_XiaDan_Hidden_No_XiaDan_Flag == "1")
             {
                 checkBox_Risk_XiaDan_Hidden_No_XiaDan_Flag.IsChecked = true;
             }

            #endregion
        }


        /// <summary>
        /// This is the inverse of the "1" test used throughout readConfigToTxt. True gives "1" and
        /// false gives "0", so a box unticked here is written as "0", which the loader also treats
        /// as off.
        /// </summary>
        private string getCheckedValue(bool flag) {
            // Starting from "0" means the method always returns one of exactly two strings and
            // never null or empty.
            string isTrue = "0";
            if (flag) {
                isTrue = "1";
            }

            return isTrue;
        }

    }
}
