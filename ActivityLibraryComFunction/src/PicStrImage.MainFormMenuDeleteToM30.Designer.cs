namespace ActivityLibraryComFunction.ImageLanguage {
    internal partial class PicStrImage {
        
        internal static string MainForm_ToolStripMenuDelete_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDelete_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDelete_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDelete_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDelWindow_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDelWindow_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDelWindow_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDelWindow_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDelWindow_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDelWindow_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDrawLineT_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDrawLineT_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDrawLineT_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDrawLineT_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDrawLineT_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDrawLineT_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuExit_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuExit_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuExit_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuExit_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuExit_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuExit_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFeiCycle_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFeiCycle_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFeiCycle_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFeiCycle_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFeiCycle_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFeiCycle_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFiveView_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFiveView_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFiveView_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFiveView_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFiveView_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFiveView_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFormV_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFormV_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFormV_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFormV_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFormV_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFormV_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFoureView_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFoureView_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFoureView_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFoureView_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFoureView_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFoureView_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFromH_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFromH_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFromH_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFromH_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuFromH_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuFromH_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuGann_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuGann_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuGann_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuGann_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuGann_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuGann_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuGold_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuGold_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuGold_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuGold_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuGold_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuGold_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHelp_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHelp_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHelp_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHelp_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHelp_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHelp_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHigh_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHigh_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHigh_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHigh_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHigh_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHigh_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHLine_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHLine_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHLine_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHLine_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHLine_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHLine_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHoldLine_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHoldLine_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHoldLine_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHoldLine_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHoldLine_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHoldLine_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHoldVol_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHoldVol_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHoldVol_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHoldVol_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuHoldVol_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuHoldVol_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_10M2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_10M2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_10M2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_10M2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_10M2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_10M2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_15M2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_15M2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_15M2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_15M2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_15M2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_15M2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_1M2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_1M2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_1M2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_1M2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_1M2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_1M2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_30M2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_30M2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_30M2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_30M2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_30M2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_30M2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_30S_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_30S_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_30S_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_30S_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_30S_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_30S_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_30S2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_30S2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_30S2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_30S2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_30S2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_30S2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_3M2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_3M2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_3M2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_3M2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_3M2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_3M2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_5M2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_5M2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_5M2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_5M2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_5M2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_5M2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_60M2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_60M2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_60M2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_60M2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_60M2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_60M2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_AddSelf1_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_AddSelf1_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_AddSelf1_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_AddSelf1_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_AddSelf1_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_AddSelf1_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_AddSelf2_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_AddSelf2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_AddSelf2_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_AddSelf2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_AddSelf2_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_AddSelf2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Alarm_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Alarm_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Alarm_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Alarm_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Alarm_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Alarm_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Amout_Hold_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Amout_Hold_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Amout_Hold_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Amout_Hold_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Amout_Hold_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Amout_Hold_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_analy_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_analy_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_analy_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_analy_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_analy_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_analy_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_analy2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_analy2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_analy2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_analy2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_analy2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_analy2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_baota_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_baota_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_baota_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_baota_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_baota_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_baota_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_changeWindows_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_changeWindows_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_changeWindows_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_changeWindows_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_changeWindows_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_changeWindows_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Close_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Close_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Close_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Close_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Close_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Close_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Day_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Day_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Day_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Day_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Day_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Day_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Day2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Day2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Day2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Day2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Day2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Day2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelSelfAll_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelSelfAll_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelSelfAll_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelSelfAll_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelSelfAll_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelSelfAll_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelSelfSelect_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelSelfSelect_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelSelfSelect_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelSelfSelect_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelSelfSelect_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelSelfSelect_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelStrategyAll_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelStrategyAll_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelStrategyAll_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelStrategyAll_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelStrategyAll_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelStrategyAll_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelStrategySelect_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelStrategySelect_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelStrategySelect_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelStrategySelect_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_DelStrategySelect_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_DelStrategySelect_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_english_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_english_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_english_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_english_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_english_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_english_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_hidePrice_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_hidePrice_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_hidePrice_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_hidePrice_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_hidePrice_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_hidePrice_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KDJ_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KDJ_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KDJ_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KDJ_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KDJ_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KDJ_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KilneMain_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KilneMain_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KilneMain_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KilneMain_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KilneMain_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KilneMain_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KlineIndex1_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KlineIndex1_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KlineIndex1_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KlineIndex1_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KlineIndex1_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KlineIndex1_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KlineIndex2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KlineIndex2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KlineIndex2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KlineIndex2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KlineIndex2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KlineIndex2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KlineTrade_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KlineTrade_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KlineTrade_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KlineTrade_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_KlineTrade_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_KlineTrade_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_language_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_language_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_language_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_language_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_language_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_language_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M01_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M01_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M01_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M01_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M01_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M01_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M03_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M03_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M03_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M03_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M03_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M03_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M05_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M05_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M05_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M05_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M05_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M05_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M15_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M15_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M15_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M15_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M15_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M15_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M30_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M30_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M30_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M30_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_M30_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M30_EN", resourceCulture);
            }
        }
    }
}
