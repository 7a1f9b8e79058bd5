namespace ActivityLibraryComFunction.ImageLanguage {
    internal partial class PicStrImage {
        
        internal static string MainForm_ToolStripMenuItem_view6_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view6_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_view6_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view6_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_views_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_views_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_views_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_views_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_views_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_views_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Week_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Week_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Week_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Week_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Week_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Week_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Week2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Week2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Week2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Week2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Week2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Week2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_XY_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_XY_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_XY_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_XY_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_XY_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_XY_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_XYLog_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_XYLog_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_XYLog_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_XYLog_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_XYLog_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_XYLog_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_XYNum_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_XYNum_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_XYNum_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_XYNum_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_XYNum_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_XYNum_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_XYPer_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_XYPer_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_XYPer_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_XYPer_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_XYPer_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_XYPer_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Year_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Year_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Year_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Year_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem_Year_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Year_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Year2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Year2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Year2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Year2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_Year2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Year2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_zuidi_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_zuidi_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_zuidi_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_zuidi_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_zuidi_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_zuidi_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_zuigao_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_zuigao_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_zuigao_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_zuigao_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItem_zuigao_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_zuigao_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem1_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem1_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem1_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem1_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItem1_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem1_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemCharacteristic_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemCharacteristic_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemChild_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemChild_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemChild_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemChild_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemChild_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemChild_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemDeleteAppend_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemDeleteAppend_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemDeleteAppend_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemDeleteAppend_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemDeleteAppend_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemDeleteAppend_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemEnergy_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemEnergy_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemManage_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemManage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemManage_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemManage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemManage_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemManage_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemModel_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemModel_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemModel_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemModel_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemModel_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemModel_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemMulS_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemMulS_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemMulS_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemMulS_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemMulS_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemMulS_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemMultD_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemMultD_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemMultD_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemMultD_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemMultD_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemMultD_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemMultM_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemMultM_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemMultM_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemMultM_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemMultM_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemMultM_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemObject_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemObject_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemObject_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemObject_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemObject_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemObject_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemOBOS_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemOBOS_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemPressure_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemPressure_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemQuantity_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemQuantity_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemSetting_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemSetting_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemSetting_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemSetting_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemSetting_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemSetting_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuItemSwing_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItemSwing_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemTwoCom_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemTwoCom_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemTwoCom_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemTwoCom_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuItemTwoCom_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItemTwoCom_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuKDJ_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuKDJ_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuKDJ_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuKDJ_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuKDJ_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuKDJ_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuKLine_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuKLine_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuKLine_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuKLine_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuKLine_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuKLine_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuKLineMa_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuKLineMa_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuKLineMa_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuKLineMa_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuKLineMa_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuKLineMa_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastEightDay_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastEightDay_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastEightDay_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastEightDay_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastEightDay_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastEightDay_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastFiveDay_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastFiveDay_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastFiveDay_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastFiveDay_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastFiveDay_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastFiveDay_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastFourDay_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastFourDay_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastFourDay_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastFourDay_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastFourDay_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastFourDay_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastNews_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastNews_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastNews_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastNews_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastNews_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastNews_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastNineDay_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastNineDay_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastNineDay_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastNineDay_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastNineDay_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastNineDay_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastSevenDay_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastSevenDay_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastSevenDay_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastSevenDay_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastSevenDay_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastSevenDay_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastSixDay_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastSixDay_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastSixDay_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastSixDay_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastSixDay_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastSixDay_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastTenDay_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastTenDay_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastTenDay_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastTenDay_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastTenDay_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastTenDay_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastThreeDay_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastThreeDay_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastThreeDay_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastThreeDay_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastThreeDay_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastThreeDay_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastTwoDay_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastTwoDay_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastTwoDay_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastTwoDay_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLastTwoDay_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLastTwoDay_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLeftRight_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLeftRight_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLeftRight_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLeftRight_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLeftRight_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLeftRight_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLog_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLog_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLog_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLog_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLog_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLog_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLow_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLow_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLow_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLow_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuLow_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuLow_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMacdLine_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMacdLine_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMacdLine_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMacdLine_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMacdLine_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMacdLine_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMain_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMain_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMain_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMain_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMain_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMain_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMainPic_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMainPic_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMainPic_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMainPic_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMainPic_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMainPic_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuMainXY_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuMainXY_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuMainXY_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuMainXY_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuMainXY_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuMainXY_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuManageLayout_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuManageLayout_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuManageLayout_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuManageLayout_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuManageLayout_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuManageLayout_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMinute_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMinute_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMinute_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMinute_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMinute_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMinute_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMinuteHistory_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMinuteHistory_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMinuteHistory_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMinuteHistory_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMinuteHistory_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMinuteHistory_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuMouseOrder_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuMouseOrder_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuMouseOrder_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuMouseOrder_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuMouseOrder_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuMouseOrder_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMult_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMult_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMult_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMult_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuMult_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuMult_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuNews_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuNews_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuNews_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuNews_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuNews_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuNews_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuOneView_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuOneView_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuOneView_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuOneView_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuOneView_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuOneView_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuOpenHelp_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuOpenHelp_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuOpenHelp_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuOpenHelp_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuOpenHelp_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuOpenHelp_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuPage_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuPage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuPage_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuPage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuPage_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuPage_EN", resourceCulture);
            }
        }
    }
}
