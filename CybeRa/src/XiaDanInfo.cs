namespace CybeRa
{
    /// <summary>
    /// Order-entry, quick-trade, chase and risk settings. Every field is a string, and all except
    /// Normal_Price_AutoFormat_Flag start empty, so code reading them must handle "" as the unset
    /// value.
    /// </summary>
    public class XiaDanInfo : ColorModel
    {

        /// <summary>
        /// 普通委托当鼠标经过行情或持仓时光标如何定位
        /// </summary>
        public string Normal_Price_Position = "";
        /// <summary>
        /// 普通委托下单后是否跳转到委托状态栏
        /// </summary>
        public string Normal_XiaDan_Go_WeiTuo_Flag = "";
        /// <summary>
        /// 委托状态双击是否允许撤单
        /// </summary>
        public string Normal_DoubleClick_Cancel_WeiTuo_Flag = "";
         /// <summary>
        /// 双击自动平仓设置
        /// </summary>
        public string Normal_PingCang_Auto_Cancel_Flag = "";
        /// <summary>
        /// 双击返回买卖数量设置
        /// </summary>
        public string Normal_DoubleClick_Get_BuySale_Quantity_Flag = "";
        /// <summary>
        /// 上下箭头跳到相等的内容设置
        /// </summary>
        public string Normal_UpDown_Equal_Tab_Flag = "";
        /// <summary>
        /// 普通委托选择委托类型
        /// </summary>
        public string Normal_WeiTuo_Type = "";
        /// <summary>
        /// 普通委托设置委托时默认聚焦
        /// </summary>
        public string Normal_WeiTuo_Focus_Position = "";
        /// <summary>
        /// 委托是否双列显示
        /// </summary>
        public string Normal_WeiTuo_Double_Display_Flag = "";
        /// <summary>
        /// 委托时是否同价位不能重复委托
        /// </summary>
        public string Normal_WeiTuo_HangQing_SamePrice_Flag = "";
        /// <summary>
        /// 普通委托开启标签快捷键
        /// </summary>
        public string Normal_BiaoQian_QuickKey_Flag = "";
        /// <summary>
        /// 平开允许跳转
        /// </summary>
        public string Normal_PingKai_Beyond_Flag = "";
        /// <summary>
        /// 平开允许跳转光标位置
        /// </summary>
        public string Normal_PingKai_Beyond_Price_Position = "";
        /// <summary>
        /// 是否限制委托窗口
        /// </summary>
        public string Normal_Min_Trade_Number = "";

        /// <summary>
        /// 委托默认价格档位
        /// </summary>
        public string Normal_Default_Price = "";

        

        /// <summary>
        /// 自动更新设置开始
        /// </summary>
        public string Normal_Auto_Update_Flag = "";

       
        /// <summary>
        /// 报单窗口透明底设置
        /// </summary>
        public string Normal_Window_TouMingDu = "";

        /// <summary>
        /// 结果是否自动刷新
        /// </summary>
        public string Normal_Auto_Fit_PingCang_Flag = "";
        /// <summary>
        /// 自动登录方案
        /// </summary>
        public string Normal_Auto_Login_JianKong_Flag = "";

        /// <summary>
        /// 平仓撤销方式
        /// </summary>
        public string Normal_PingCang_Cancel_Method = "";
        /// <summary>
        /// 双击委托方式
        /// </summary>
        public string Normal_DoubleClick_Default_KaiCang_Flag = "";

        /// <summary>
        /// Counterpart of Normal_UpDown_Equal_Tab_Flag above, applied to the left and right arrow
        /// keys.
        /// </summary>
        public string Normal_LeftRight_Equal_Tab_Flag = "";
        /// <summary>
        /// 平仓双列方式
        /// </summary>
        public string Normal_DoubleColumn_Display_Method = "";
        /// <summary>
        /// 委托默认市价
        /// </summary>
        public string Normal_HeYueChange_PriceChange_Flag = "";
        /// <summary>
        /// 系统锁定
        /// </summary>
        public string Normal_LockSystem_Flag = "";
        /// <summary>
        /// 系统锁定时间设置
        /// </summary>
        public string Normal_LockSystem_Minutes = "";


        

        /// <summary>
        /// 单击行情、持仓等带入单个手数
        /// </summary>
        public string Normal_Click_HangQingOrChiCang_AutoFill_Flag = "";

        /// <summary>
        /// 是否允许零价格委托
        /// </summary>
        public string Normal_Zeor_WeiTuoPrice_Can_Trade_Flag = "";
        /// <summary>
        /// 持仓卡片的使用方式设置
        /// </summary>
        public string Normal_Status_ChiCang_Method = "";
        /// <summary>
        /// 报单网络状态提示方式
        /// </summary>
        public string Normal_NetStatus_Alert_Method = "";
        /// <summary>
        /// 开满后是否撤单
        /// </summary>
        public string Normal_KaiMan_Auto_Cancel_Flag = "";
        /// <summary>
        /// 合约变化时是否触发行情选中
        /// </summary>
        public string Normal_HeYueChanged_HangQingSelected_Flag = "";

        /// <summary>
        /// 报单通知 委托通知
        /// </summary>
        public string Normal_Ordered_Notice_Flag = "";
        /// <summary>
        /// 报单通知 成交
        /// </summary>
        public string Normal_Filled_Notice_Flag = "";
        /// <summary>
        /// 报单通知 作废
        /// </summary>
        public string Normal_Canceled_Notice_Flag = "";

        /// <summary>
        /// 报单数据记忆
        /// </summary>
        public string Normal_OrderData_Keep_Flag = "";
        /// <summary>
        /// 双击自动在上次报单上增加手数，且符合下单规则
        /// </summary>
        public string Normal_AutoFill_UseDefaultNumber_Flag = "";

        /// <summary>
        /// 普通委托报错提示
        /// </summary>
        public string Normal_ErrorInfo_Notice_Flag = "";
        /// <summary>
        /// 普通开仓成交提示
        /// </summary>
        public string Normal_FilledInfo_Notice_Flag = "";

        /// <summary>
        /// 询问报错提示
        /// </summary>
        public string Normal_ShowMsg_Flag = "";

        /// <summary>
        /// 下单时是否定位到单边下单窗口
        /// </summary>
        public string Normal_Order_AutoDirect_Flag = "";

        /// <summary>
        /// 改单通知
        /// </summary>
        public string Normal_Modify_Notice_Flag = "";
        /// <summary>
        /// 策略自动平仓
        /// </summary>
        public string Normal_Strategy_AutoPingCang_Flag = "";
        /// <summary>
        /// LME合并持仓
        /// </summary>
        public string Normal_LME_HoldNotice_Flag = "";
        /// <summary>
        /// 确认单才能委托的按钮
        /// </summary>
        public string Normal_Order_ConfirmButton_Flag = "";

        /// <summary>
        /// 默认下单类型
        /// </summary>
        public string Normal_DefaultOrder_Type = "";

        /// <summary>
        /// 内部持仓明细靠前设置
        /// </summary>
        public string Normal_InnerHold_TwoRecord_Flag = "";

        /// <summary>
        /// 盈亏强平
        /// </summary>
        public string Normal_KuiSun_AutoForceClose_Flag = "";
        /// <summary>
        /// 盈亏强平
        /// </summary>
        public string Normal_KuiSun_Money = "";


        /// <summary>
        /// The constructor sets nothing; each field takes its own initializer, including the "1"
        /// default on Normal_Price_AutoFormat_Flag.
        /// </summary>
        public XiaDanInfo()
        {
        }
        /// <summary>
        /// 价格栏式化
        /// </summary>
        public string Normal_Price_AutoFormat_Flag = "1";

        /// <summary>
        /// CME和IBM切换提示设置
        /// </summary>
        public string Common_CME_BTC_Prompt = "";
        /// <summary>
        /// Prompt flag stored next to Common_CME_BTC_Prompt and, like it, empty until it is set.
        /// </summary>
        public string Common_CBOE_XBT_Prompt = "";


        /// <summary>
        /// 买加加B1价位
        /// </summary>
        public string quick_Buy_SalePrice_1 = "";
        /// <summary>
        /// 买加加B2价位
        /// </summary>
        public string quick_Buy_SalePrice_2 = "";
        /// <summary>
        /// 买加加B3价位
        /// </summary>
        public string quick_Buy_SalePrice_3 = "";

        /// <summary>
        /// 买加加A1价位
        /// </summary>
        public string quick_Buy_BuyPrice_1 = "";
        /// <summary>
        /// 买加加A2价位
        /// </summary>
        public string quick_Buy_BuyPrice_2 = "";
        /// <summary>
        /// 买加加A3价位
        /// </summary>
        public string quick_Buy_BuyPrice_3 = "";
        /// <summary>
        /// 买加加A4价位
        /// </summary>
        public string quick_Buy_BuyPrice_4 = "";



        /// <summary>
        /// 卖加加B1价位
        /// </summary>
        public string quick_Sale_BuyPrice_1 = "";
        /// <summary>
        /// 卖加加B2价位
        /// </summary>
        public string quick_Sale_BuyPrice_2 = "";
        /// <summary>
        /// 卖加加B3价位
        /// </summary>
        public string quick_Sale_BuyPrice_3 = "";

        /// <summary>
        /// 卖加加A1价位
        /// </summary>
        public string quick_Sale_SalePrice_1 = "";
        /// <summary>
        /// 卖加加A2价位
        /// </summary>
        public string quick_Sale_SalePrice_2 = "";
        /// <summary>
        /// 卖加加A3价位
        /// </summary>
        public string quick_Sale_SalePrice_3 = "";
        /// <summary>
        /// 卖加加A4价位
        /// </summary>
        public string quick_Sale_SalePrice_4 = "";



        /// <summary>
        /// 买卖加减B1
        /// </summary>
        public string quick_SaleBuy_BuySale_Beyond_1 = "";
        /// <summary>
        /// 买卖加减B2
        /// </summary>
        public string quick_SaleBuy_BuySale_Beyond_2 = "";
        /// <summary>
        /// 买卖加减B3
        /// </summary>
        public string quick_SaleBuy_BuySale_Beyond_3 = "";
        /// <summary>
        /// 买卖加减B1
        /// </summary>
        public string quick_BuyBuy_SaleSale_Beyond_1 = "";
        /// <summary>
        /// 买卖加减B2
        /// </summary>
        public string quick_BuyBuy_SaleSale_Beyond_2 = "";
        /// <summary>
        /// 买卖加减B3
        /// </summary>
        public string quick_BuyBuy_SaleSale_Beyond_3 = "";
        /// <summary>
        /// 买卖加减A4
        /// </summary>
        public string quick_BuyBuy_SaleSale_Beyond_4 = "";

        /// <summary>
        /// Quick-trade quantity, close and cancel settings. They are kept as strings, and their
        /// values are read elsewhere.
        /// </summary>
        public string quick_RateQuantity = "";
        public string quick_PingCang_Method = "";
        public string quick_PingCang_QuFan_Flag = "";
        public string quick_PingCang_LianXu_KaiCang_Flag = "";
        public string quick_Cancel_Method = "";
        public string quick_Cancel_KaiCang = "";
        public string quick_Cancel_PingCang = "";

        /// <summary>
        /// Key-change and quick-trade search options, stored as strings with "" meaning unset.
        /// </summary>
        public string Others_Default_ChangeKey_Flag = "";
        public string Others_Set_ChangeKey_Flag = "";
        public string Others_Set_ChangeKey = "";
        public string Others_Quick_DanTui_AutoHidden_ZuHe_Flag = "";
        public string Others_Quick_Cancel_By_SystemCode_Key = "";
        public string Others_Quick_Trade_Search_KeyChange_Flag = "";

        /// <summary>
        /// Normal-order buy, sell, open, close and close-today settings, plus the focus change
        /// setting.
        /// </summary>
        public string nomal_Buy = "";
        public string nomal_Sale = "";
        public string Normal_ChangeFocus = "";
        public string nomal_KaiCang = "";
        public string nomal_PingCang = "";
        public string nomal_PingCang_Today = "";

        /// <summary>
        /// Quick-trade condition and position-clearing settings; the price type, beyond number and
        /// auto-cancel fields apply to the clearing action.
        /// </summary>
        public string Others_Quick_Condition_CurrPrice = "";
        public string Others_Quick_Condition_BuyPrice = "";
        public string Others_Quick_Condition_SalePrice = "";
        public string Others_Quick_Condition_MoreThan = "";
        public string Others_Quick_Condition_LessThan = "";
        public string Others_Quick_QingCang = "";
        public string Others_Quick_QingCang_Price_Type = "";
        public string Others_Quick_QingCang_Beyond_Number = "";
        public string Others_Quick_QingCang_AutoCancel_Flag = "";

        /// <summary>
        /// 自动追击设置开始
        /// </summary>
        public string Auto_ZhuiJia_KaiCang_Method = "";
        /// <summary>
        /// 下单撤单下单设置
        /// </summary>
        public string Auto_ZhuiJia_KaiCang_XiaDan_Price = "";
        /// <summary>
        /// 自动追价超价设置
        /// </summary>
        public string Auto_ZhuiJia_KaiCang_Beyond_Number = "";
        /// <summary>
        /// 自动追击间隔时间设置
        /// </summary>
        public string Auto_ZhuiJia_KaiCang_Inteval_Time = "";
        /// <summary>
        /// 自动追击追价范围设置
        /// </summary>
        public string Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei = "";

        /// <summary>
        /// Chase settings for closing orders, matching the Auto_ZhuiJia_KaiCang fields above one
        /// for one: method, order price, beyond number, interval time and chase range.
        /// </summary>
        public string Auto_ZhuiJia_PingCang_Method = "";
        public string Auto_ZhuiJia_PingCang_XiaDan_Price = "";
        public string Auto_ZhuiJia_PingCang_Beyond_Number = "";
        public string Auto_ZhuiJia_PingCang_Inteval_Time = "";
        public string Auto_ZhuiJia_PingCang_ZhuiJia_FanWei = "";
      
       

        /// <summary>
        /// 行权放弃自动追价
        /// </summary>
        public string Auto_ZhuiJia_Quick_TaoLi_Auto_ZhuiJia_Flag = "";
        //快捷交易风控开始
        /// <summary>
        /// 快捷交易风控
        /// </summary>
        public string Risk_XiaDan_Clear_MaiMai_Flag = "";
        /// <summary>
        /// Quick-trade confirmation flag, kept with the other quick-trade risk settings in this
        /// group.
        /// </summary>
        public string Risk_Quick_XiaDan_Confirm_Flag = "";
        /// <summary>
        /// 回车撤单需要确认
        /// </summary>
        public string Risk_Cancel_Confirm_Flag = "";
        /// <summary>
        /// Risk flags stored as strings like the rest; "" means no value has been set.
        /// </summary>
        public string Risk_Beyond_Protect_Flag = "";
        public string Risk_XiaDan_Hidden_No_XiaDan_Flag = "";
        /// <summary>
        /// 开仓价格范围
        /// </summary>
        public string Risk_Quick_KaiCang_Price_FanWei = "";
        /// <summary>
        /// 平仓价格范围
        /// </summary>
        public string Risk_Quick_PingCang_Price_FanWei = "";
        /// <summary>
        /// 开仓委托价格范围
        /// </summary>
        public string Risk_Quick_KaiCang_WeiTuo_Curr_Price_FanWei = "";
        /// <summary>
        /// 平仓委托价格范围
        /// </summary>
        public string Risk_Quick_PingCang_WeiTuo_Curr_Price_FanWei = "";
        /// <summary>
        /// 单笔最大委托数量
        /// </summary>
        public string Risk_Quick_XiaDan_Max_Number = "";
    }
}
