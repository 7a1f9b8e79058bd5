/*
 * Copies the order window's settings from its controls into the owner window's configuration
 * dictionary, and handles the confirm and cancel buttons that close the window. writeConfigToTxt
 * reads the text boxes, combo boxes, check boxes and radio buttons and turns each into a string.
 * It passes each string with a section name ("Normal", "Down" or "Others") and a key to
 * Utils.updateDictionaryValue against main.selfXiadanConfig, then hands xiadanInfo to
 * main.saveXiaDanInfo. GetKEY fills the main and xiadanInfo fields that method reads. Both button
 * handlers rely on saveData for the save result and clear saveFlag before calling Close.
 */
namespace CybeRa
{
    /// <summary>
    /// 功能：下单窗口的配置设置，包括常规配置、快捷下单配置、其他快捷键配置的保存
    /// </summary>
    public partial class DownWindows : System.Windows.Window
    {

        #region "写入配置数据到Config.Ini"
        /// <summary>
        /// 写入最上层的配置到Config.ini数据文件中，
        /// 写入方式为新增方式，有些信息是不需要这些配置文件信息的，
        /// 所以用布尔变量表示是否新增或者修改
        /// </summary>
        private void writeConfigToTxt()
        {
            #region "常规界面，主界面中界面修改常规配置写入到Config.ini配置文件中"
            // Every call in this method has the same shape: a section name, a key, a string taken
            // from one control, the shared dictionary main.selfXiadanConfig, and true as the last
            // argument. main must already be set, for example by GetKEY, or reading
            // main.selfXiadanConfig here throws before anything is written. Nothing in this method
            // validates values, so the minutes text is passed exactly as typed, including an empty
            // string or text that is not a number.
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_LockSystem_Minutes",//行情锁定分钟
                textBox_Normal_LockSystem_Minutes.Text.ToString(),
                main.selfXiadanConfig,
                true);
            // Text-box values are read through Text, and calling ToString on a string returns the
            // same text. Spaces the user typed before or after the value therefore stay in the
            // stored entry.
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Price_Position",
                textBox_Normal_Price_Position.Text.ToString(),
                main.selfXiadanConfig,
                true);
            // For combo boxes the stored value is the displayed Text, not the selected index. The
            // entry therefore depends on the exact wording of the item, and renaming an item in
            // the list changes what is written under this key.
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Default_Price",//默认可用价点击行情切换的价格列
                comboBox_Normal_Default_Price.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_NetStatus_Alert_Method",//网状态监控方式
                comboBox_Normal_NetStatus_Alert_Method.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_PingCang_Cancel_Method",//平仓撤单方式
                comboBox_Normal_PingCang_Cancel_Method.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Status_ChiCang_Method",//持仓状态方式
                comboBox_Normal_Status_ChiCang_Method.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_WeiTuo_Type",//委托类型
                comboBox_Normal_WeiTuo_Type.Text.ToString(),
                main.selfXiadanConfig,
                true);
            // Check boxes go through getCheckedValue. IsChecked is a nullable bool, so comparing
            // it with true turns both unticked (false) and indeterminate (null) into false. Only a
            // ticked box leads to getCheckedValue(true). The same pattern repeats for every check
            // box and radio button below.
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Auto_Fit_PingCang_Flag",//自动匹配平仓标志
                getCheckedValue(checkBox_Normal_Auto_Fit_PingCang_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Auto_Update_Flag",//是否自动检查更新
                getCheckedValue(checkBox_Normal_Auto_Update_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_BiaoQian_QuickKey_Flag",//标签快捷键标志
                getCheckedValue(checkBox_Normal_BiaoQian_QuickKey_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Click_HangQingOrChiCang_AutoFill_Flag",//点击行情或者持仓鼠标左键自动匹配
                getCheckedValue(checkBox_Normal_Click_HangQingOrChiCang_AutoFill_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_DoubleClick_Cancel_WeiTuo_Flag",//鼠标双击撤委托单
                getCheckedValue(checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_DoubleClick_Default_KaiCang_Flag",//鼠标双击下默认开仓单
                getCheckedValue(checkBox_Normal_DoubleClick_Default_KaiCang_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_DoubleClick_Get_BuySale_Quantity_Flag",//鼠标双击获取买卖数量
                getCheckedValue(checkBox_Normal_DoubleClick_Get_BuySale_Quantity_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_HeYueChange_PriceChange_Flag",//合约切换价格联动标志
                getCheckedValue(checkBox_Normal_HeYueChange_PriceChange_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_HeYueChanged_HangQingSelected_Flag",//合约切换是否默认选中行情表格的第一条记录
                getCheckedValue(checkBox_Normal_HeYueChanged_HangQingSelected_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_KaiMan_Auto_Cancel_Flag",//开满自动撤单标志
                getCheckedValue(checkBox_Normal_KaiMan_Auto_Cancel_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_LeftRight_Equal_Tab_Flag",//左右页面是否默认同步
                getCheckedValue(checkBox_Normal_LeftRight_Equal_Tab_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            // This flag and the minutes text written at the top of the method are saved
            // independently. The minutes value is passed even when this box is unticked, unlike
            // the loss amount further down, which is tied to its flag.
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_LockSystem_Flag",//是否锁定系统自动识别的标志
                getCheckedValue(checkBox_Normal_LockSystem_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_PingCang_Auto_Cancel_Flag",//平仓自动撤单的标志
                getCheckedValue(checkBox_Normal_PingCang_Auto_Cancel_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_PingKai_Beyond_Flag",//平开超价标志
                getCheckedValue(checkBox_Normal_PingKai_Beyond_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_UpDown_Equal_Tab_Flag",//上下页面是否默认同步
                getCheckedValue(checkBox_Normal_UpDown_Equal_Tab_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_WeiTuo_HangQing_SamePrice_Flag",//委托行情同价标志
                getCheckedValue(checkBox_Normal_WeiTuo_HangQing_SamePrice_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_XiaDan_Go_WeiTuo_Flag",//下单直接跳转委托窗口标志
                getCheckedValue(checkBox_Normal_XiaDan_Go_WeiTuo_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            // Keys are plain strings with no compile-time check. Whatever reads this entry must
            // use the key spelled exactly as written here, including "Zeor", or it will not find
            // the value.
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Zeor_WeiTuoPrice_Can_Trade_Flag",//零委托价是否可交易标志
                getCheckedValue(checkBox_Normal_Zeor_WeiTuoPrice_Can_Trade_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);

            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Ordered_Notice_Flag",//挂单是否弹提示框
                getCheckedValue(checkBox_Normal_Ordered_Notice_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Filled_Notice_Flag",//成交是否弹提示框
                getCheckedValue(checkBox_Normal_Filled_Notice_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Canceled_Notice_Flag",//撤单是否弹提示框
                getCheckedValue(checkBox_Normal_Canceled_Notice_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            // Like the other flags, this one is written as whatever getCheckedValue returns for
            // the box state at the moment writeConfigToTxt runs. Toggling the box afterwards has
            // no effect until the method is called again.
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_OrderData_Keep_Flag",//退出客户端时是否保留委托数据
                getCheckedValue(checkBox_Normal_OrderData_Keep_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_AutoFill_UseDefaultNumber_Flag",//自动匹配下单量是否优先使用默认数量
                getCheckedValue(checkBox_Normal_AutoFill_UseDefaultNumber_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);

            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_ErrorInfo_Notice_Flag",//处理信息是否弹窗提示
                getCheckedValue(checkBox_Normal_ErrorInfo_Notice_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_FilledInfo_Notice_Flag",//成交信息是否弹窗提示
                getCheckedValue(checkBox_Normal_FilledInfo_Notice_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_ShowMsg_Flag",//是否弹窗提示判断标志
                getCheckedValue(checkBox_Normal_ShowMsg_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Order_AutoDirect_Flag",//下单是否自动发送
                getCheckedValue(checkBox_Normal_Order_AutoDirect_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Modify_Notice_Flag",//修改是否弹窗提示判断标志
                getCheckedValue(checkBox_Normal_Modify_Notice_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Strategy_AutoPingCang_Flag",//策略单触发自动平仓
                getCheckedValue(checkBox_Normal_Strategy_AutoPingCang_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_LME_HoldNotice_Flag",//LME是否需要弹窗提示
                getCheckedValue(checkBox_Normal_LME_HoldNotice_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Order_ConfirmButton_Flag",//下单是否需要确认按钮
                getCheckedValue(checkBox_Normal_Order_ConfirmButton_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            // The placeholder item 无默认 becomes an empty string before storing, so a reader of this
            // entry sees "" rather than the label. For example, Text "无默认" passes "", and any
            // other selection passes its displayed text unchanged.
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_DefaultOrder_Type",//批量下单单选方式
                comboBox_Normal_DefaultOrder_Type.Text.ToString() == "无默认" ? "" : comboBox_Normal_DefaultOrder_Type.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_InnerHold_TwoRecord_Flag",//内盘持仓是否需要区分买多卖空（大多情况不需要区分）
                getCheckedValue(checkBox_Normal_InnerHold_TwoRecord_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);

            // This flag controls what the next entry stores. It is written first, but the next
            // call reads the check box again instead of reusing this result.
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_KuiSun_AutoForceClose_Flag",//亏损自动强平按钮
                getCheckedValue(checkBox_Normal_KuiSun_AutoForceClose_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            // The amount is stored only while the flag box is ticked. For example, ticked with
            // 5000 in the text box passes "5000". Unticked passes "" no matter what the text box
            // holds, so saving with the box unticked replaces any amount stored earlier with an
            // empty value.
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_KuiSun_Money",//亏损自动强平金额
                checkBox_Normal_KuiSun_AutoForceClose_Flag.IsChecked == true ? textBox_Normal_KuiSun_Money.Text.ToString() : "",
                main.selfXiadanConfig,
                true);
            // This is the last entry in the "Normal" section. The next call switches to "Down",
            // and every "Down" key that follows is a Chinese string used as it stands.
            CybeRa.common.Utils.updateDictionaryValue("Normal",
                "Normal_Price_AutoFormat_Flag",//下单价格是否自动格式化标志
                getCheckedValue(checkBox_Normal_Price_AutoFormat_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            #endregion

            #region "快捷下单界面，快捷下单界面中配置写入到Config.ini配置文件中"
            // The quick-order slots come from numbered text boxes. textBox_SalePrice_Buy_1 to 3
            // and textBox_BuyPrice_Sale_1 to 3 have three slots each, and textBox_BuyPrice_Buy_1
            // to 4 and textBox_SalePrice_Sale_1 to 4 have four. Each slot has its own hand-written
            // key, so adding a slot means adding both a control and a call here.
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速卖价买进1",
                textBox_SalePrice_Buy_1.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速卖价买进2",
                textBox_SalePrice_Buy_2.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速卖价买进3",
                textBox_SalePrice_Buy_3.Text.ToString(),
                main.selfXiadanConfig,
                true);

            // The four-slot groups start here. The fourth key in this group and in the
            // textBox_SalePrice_Sale group has no counterpart in the three-slot groups.
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速买价买进1",
                textBox_BuyPrice_Buy_1.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速买价买进2",
                textBox_BuyPrice_Buy_2.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速买价买进3",
                textBox_BuyPrice_Buy_3.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速买价买进4",
                textBox_BuyPrice_Buy_4.Text.ToString(),
                main.selfXiadanConfig,
                true);

            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速买价卖出1",
                textBox_BuyPrice_Sale_1.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速买价卖出2",
                textBox_BuyPrice_Sale_2.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速买价卖出3",
                textBox_BuyPrice_Sale_3.Text.ToString(),
                main.selfXiadanConfig,
                true);

            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速卖价卖出1",
                textBox_SalePrice_Sale_1.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速卖价卖出2",
                textBox_SalePrice_Sale_2.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速卖价卖出3",
                textBox_SalePrice_Sale_3.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速卖价卖出4",
                textBox_SalePrice_Sale_4.Text.ToString(),
                main.selfXiadanConfig,
                true);

            // textBox_Beyond_Diff_1 to 3 match the three-slot groups above in count, and
            // textBox_Beyond_Same_1 to 4 match the four-slot groups. These counts have to stay in
            // step by hand if a slot is added or removed.
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速卖价买进买价卖出超价点数1",
                textBox_Beyond_Diff_1.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速卖价买进买价卖出超价点数2",
                textBox_Beyond_Diff_2.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速卖价买进买价卖出超价点数3",
                textBox_Beyond_Diff_3.Text.ToString(),
                main.selfXiadanConfig,
                true);

            // The fourth textBox_Beyond_Same entry is the only beyond value with no three-slot
            // counterpart, which matches the extra fourth slot in the four-slot groups.
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速买价买进卖价卖出超价点数1",
                textBox_Beyond_Same_1.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速买价买进卖价卖出超价点数2",
                textBox_Beyond_Same_2.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速买价买进卖价卖出超价点数3",
                textBox_Beyond_Same_3.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速买价买进卖价卖出超价点数4",
                textBox_Beyond_Same_4.Text.ToString(),
                main.selfXiadanConfig,
                true);

            // The multiplier is stored as raw text like the other boxes. Nothing here checks that
            // it is numeric or non-zero, so an empty box passes "".
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "下单量倍数",//下单量倍数参数配置
                textBox_RateQuantity.Text.ToString(),
                main.selfXiadanConfig,
                true);
            // The close-method combo is stored by its displayed Text. The two flags after it are
            // written on their own, whichever method is selected.
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速平仓方式",//快速平仓方式
                ComboBox_Quick_PingCang_Method.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速平仓临时取反标志",//快速平仓取反标志
                getCheckedValue(checkBox_Quick_PingCang_QuFang_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速平仓连续开仓标志",//快速平仓连续开仓标志
                getCheckedValue(checkBox_Quick_PingCang_LianXu_KaiCang_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            // The cancel method and the two quick-cancel text boxes after it are written
            // separately. Unlike the loss amount, these text values are saved whatever the combo
            // box shows.
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速撤单方式",//快速撤单方式
                ComboBox_Quick_Cancel_Method.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速撤开仓单",//快速撤开仓单
                textBox_Quick_Cancel_KaiCang.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Down",
                "快速撤平仓单",//快速撤平仓单
                textBox_Quick_Cancel_PingCang.Text.ToString(),
                main.selfXiadanConfig,
                true);
            #endregion

            #region "其他功能界面，标签页其他功能界面中功能配置写入到Config.ini配置文件中"
            // In the "Others" section, shortcut keys are stored as the literal text of each box. A
            // box with no key assigned passes an empty string, the same as any blank text box in
            // this method.
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Cancel_By_SystemCode_Key",//快捷撤单Key
                textBox_Others_Quick_Cancel_By_SystemCode_Key.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Condition_BuyPrice",//快捷买价key
                textBox_Others_Quick_Condition_BuyPrice.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Condition_CurrPrice",//快捷现价key
                textBox_Others_Quick_Condition_CurrPrice.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Condition_LessThan",//快捷小于key
                textBox_Others_Quick_Condition_LessThan.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Condition_MoreThan",//快捷大于key
                textBox_Others_Quick_Condition_MoreThan.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Condition_SalePrice",//快捷卖价key
                textBox_Others_Quick_Condition_SalePrice.Text.ToString(),
                main.selfXiadanConfig,
                true);
            // The Others_Quick_Normal_* entries each come from the text box of the same name. They
            // are written one after another with no check that two boxes hold the same key text.
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Normal_Buy",//快捷买入key
                textBox_Others_Quick_Normal_Buy.Text.ToString(),
                main.selfXiadanConfig,
                true);

            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Normal_KaiCang",//快捷开仓key
                textBox_Others_Quick_Normal_KaiCang.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Normal_PingCang",//快捷平仓key
                textBox_Others_Quick_Normal_PingCang.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Normal_PingJin",//快捷平今key
                textBox_Others_Quick_Normal_PingJin.Text.ToString(),
                main.selfXiadanConfig,
                true);

            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Normal_Sale",//快捷卖出key
                textBox_Others_Quick_Normal_Sale.Text.ToString(),
                main.selfXiadanConfig,
                true);
            // This entry keeps a Normal_ key and is read from textBox_Normal_ChangeFocus, but it
            // is written under the "Others" section. It is therefore found by looking up "Others"
            // with this key, not "Normal".
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Normal_ChangeFocus",//快捷切换key
                textBox_Normal_ChangeFocus.Text.ToString(),
                main.selfXiadanConfig,
                true);

            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_QingCang",//快速清仓key
                textBox_Others_Quick_QingCang.Text.ToString(),
                main.selfXiadanConfig,
                true);
            // This beyond value is stored as raw text, separately from the price-type combo box
            // written after it.
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_QingCang_Beyond_Number",//快速清仓的超价参数
                textBox_Others_Quick_QingCang_Beyond_Number.Text.ToString(),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Set_ChangeKey",//互转key
                textBox_Others_Set_ChangeKey.Text.ToString(),
                main.selfXiadanConfig,
                true);
            // As with the other combo boxes, the price type is saved as the displayed item text.
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_QingCang_Price_Type",//快速清仓下单价格类型
                comboBox_Others_Quick_QingCang_Price_Type.Text.ToString(),
                main.selfXiadanConfig,
                true);

            // Three check-box flags follow. As in the "Normal" section, an indeterminate box
            // counts as unticked.
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_DanTui_AutoHidden_ZuHe_Flag",//快速单腿是组合是否自动隐藏
                getCheckedValue(checkBox_Others_Quick_DanTui_AutoHidden_ZuHe_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_QingCang_AutoCancel_Flag",//快速清仓自动撤单标志
                getCheckedValue(checkBox_Others_Quick_QingCang_AutoCancel_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Quick_Trade_Search_KeyChange_Flag",//快捷切换标志
                getCheckedValue(checkBox_Others_Quick_Trade_Search_KeyChange_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);

            // Both radio buttons are stored, each under its own key, so two entries record one
            // choice. If they share a group, exactly one can be stored as checked. If neither is
            // checked, both are passed as getCheckedValue(false).
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Default_ChangeKey_Flag",//默认画面切换
                getCheckedValue(radioButton_Others_Default_ChangeKey_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            CybeRa.common.Utils.updateDictionaryValue("Others",
                "Others_Set_ChangeKey_Flag",//自定义画面切换键
                getCheckedValue(radioButton_Others_Set_ChangeKey_Flag.IsChecked == true),
                main.selfXiadanConfig,
                true);
            #endregion
            #region "快速下单配置存储"
            // This call runs only after every dictionary update above has been made. xiadanInfo,
            // the object GetKEY took from main.xiadanInfo, is then passed back to
            // main.saveXiaDanInfo.
            main.saveXiaDanInfo(xiadanInfo);
            #endregion
        }
        #endregion

        #region "获取主窗口和下单配置"
        /// <summary>
        /// On first use, GetKEY takes the owner window. Later calls keep the existing main and only
        /// refresh xiadanInfo from main.xiadanInfo, so main is never replaced once set.
        /// </summary>
        private void GetKEY()
        {
            // The as-cast yields null when Owner is unset or is not a MainWindow. In that case
            // main stays null and the next line throws, so Owner must be a MainWindow before the
            // first call.
            if (main == null)
                main = ((Owner as MainWindow));//主窗口对象      
            xiadanInfo = main.xiadanInfo;
        }
        #endregion

        #region "确认按钮处理程序"
        /// <summary>
        /// 确认按钮处理程序，采用的方案是成功保存配置，则关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Confirm_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //保存成功，符合要求之后再关闭
            if (saveData())
            {
                // This is reached only when saveData returns true. Choosing No leaves the window
                // open with the data already saved, and only Yes goes on to close it.
                if (System.Windows.MessageBox.Show("保存成功，是否关闭本窗口？", "保存成功退出确认", System.Windows.MessageBoxButton.YesNo)
                   .Equals(System.Windows.MessageBoxResult.Yes))
                {
                    // saveFlag is set to false before Close. It is therefore already false when
                    // the window's closing events run during that call.
                    saveFlag = false;
                    Close();
                }
            }
        }
        #endregion

        #region "取消按钮处理程序"
        /// <summary>
        /// When changedFlag is false, the handler skips the prompt and goes straight to the close
        /// at the end.
        /// </summary>
        private void button_Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //发生数据改动，则提示保存；选择是则保存，保存失败不关闭；选择否则不保存直接关闭；选择取消则不关闭
            if (changedFlag)
            {
                // For example: changedFlag is true, the user picks Yes, and saveData returns
                // false. The guard below returns, the window stays open, and saveFlag is left
                // unchanged.
                System.Windows.MessageBoxResult msg = System.Windows.MessageBox.Show("数据有改动，是否保存？", "保存确认", System.Windows.MessageBoxButton.YesNoCancel);
                if (msg.Equals(System.Windows.MessageBoxResult.Yes))
                {
                    // A failed save returns before saveFlag is touched. The window stays open with
                    // its edits so the input can be corrected and saved again.
                    if (!saveData())
                    {
                        return;
                    }
                }
                else if (msg.Equals(System.Windows.MessageBoxResult.Cancel))
                {
                    // Cancel leaves both changedFlag and saveFlag as they were. A later Cancel
                    // click will show the same prompt again.
                    return;
                }
            }
            // This is reached on No, on a successful Yes, or when nothing changed. It uses the
            // same order as the confirm handler: clear saveFlag, then Close.
            saveFlag = false;
            Close();
        }
        #endregion

    }
}
