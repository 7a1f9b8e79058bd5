namespace ActivityLibraryComFunction.ImageLanguage
{
    internal partial class PicStrImage
    {
        internal static string MainForm_toolStripMenuItem_M60_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M60_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_M60_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M60_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_M60_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_M60_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MACD_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MACD_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MACD_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MACD_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MACD_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MACD_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MAjunjia_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MAjunjia_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MAjunjia_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MAjunjia_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MAjunjia_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MAjunjia_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_meiguo_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_meiguo_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_meiguo_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_meiguo_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_meiguo_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_meiguo_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut1_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut1_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut1_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut1_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut1_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut1_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut10_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut10_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut10_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut10_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut10_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut10_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut2_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut2_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut2_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut3_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut3_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut3_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut3_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut3_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut3_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut4_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut4_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut4_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut4_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut4_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut4_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut5_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut5_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut5_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut5_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut5_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut5_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut6_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut6_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut6_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut6_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut6_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut6_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut7_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut7_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut7_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut7_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut7_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut7_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut8_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut8_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut8_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut8_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut8_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut8_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut9_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut9_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut9_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut9_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Minut9_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Minut9_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Minute_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Minute_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Minute_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Minute_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Minute_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Minute_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Month_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Month_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Month_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Month_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Month_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Month_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Month2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Month2_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Month2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Month2_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Month2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Month2_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MultD2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MultD2_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MultD2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MultD2_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MultD2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MultD2_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MultM2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MultM2_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MultM2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MultM2_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MultM2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MultM2_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MultS2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MultS2_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MultS2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MultS2_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_MultS2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_MultS2_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_OIHold_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_OIHold_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_OIHold_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_OIHold_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_OIHold_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_OIHold_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_operWindows_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_operWindows_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_operWindows_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_operWindows_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_operWindows_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_operWindows_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_OupPut2_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_OupPut2_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_OupPut2_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_OupPut2_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_OupPut2_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_OupPut2_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_OutPut_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_OutPut_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_OutPut_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_OutPut_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_OutPut_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_OutPut_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Print_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Print_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Print_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Print_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Print_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Print_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Print2_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Print2_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Print2_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Print2_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Print2_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Print2_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_ReConnectMarket_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_ReConnectMarket_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_ReConnectMarket_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_ReConnectMarket_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_ReConnectMarket_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_ReConnectMarket_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_ReConnectMessage_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_ReConnectMessage_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_ReConnectMessage_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_ReConnectMessage_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_ReConnectMessage_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_ReConnectMessage_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_RefreshData_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_RefreshData_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_RefreshData_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_RefreshData_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_RefreshData_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_RefreshData_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_SelectLayout_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_SelectLayout_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_SelectLayout_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_SelectLayout_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_SelectLayout_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_SelectLayout_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_SelKlineIndex_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_SelKlineIndex_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_SelKlineIndex_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_SelKlineIndex_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_SelKlineIndex_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_SelKlineIndex_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_SetStrategy_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_SetStrategy_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_SetStrategy_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_SetStrategy_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_SetStrategy_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_SetStrategy_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_shoupanjia_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_shoupanjia_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_shoupanjia_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_shoupanjia_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_shoupanjia_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_shoupanjia_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_simpleChinese_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_simpleChinese_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_simpleChinese_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_simpleChinese_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_simpleChinese_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_simpleChinese_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_Black_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_Black_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_Black_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_Black_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_Black_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_Black_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_Green_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_Green_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_Green_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_Green_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_Green_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_Green_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_Grey_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_Grey_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_Grey_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_Grey_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_Grey_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_Grey_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_White_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_White_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_White_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_White_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_Style_White_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_Style_White_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_swichContract_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_swichContract_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_swichContract_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_swichContract_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_swichContract_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_swichContract_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_SynWin_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_SynWin_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_SynWin_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_SynWin_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_SynWin_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_SynWin_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Tick_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Tick_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Tick_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Tick_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Tick_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Tick_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Tick2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Tick2_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Tick2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Tick2_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Tick2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Tick2_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Time_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Time_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Time_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Time_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Time_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Time_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Time2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Time2_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Time2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Time2_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_Time2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_Time2_EN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_traditionChinese_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_traditionChinese_CN", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_traditionChinese_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_traditionChinese_CNH", resourceCulture);
            }
        }

        internal static string MainForm_toolStripMenuItem_traditionChinese_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuItem_traditionChinese_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view1_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view1_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view1_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view1_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view1_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view1_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view2_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view2_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view2_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view2_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view2_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view2_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view3_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view3_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view3_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view3_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view3_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view3_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view4_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view4_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view4_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view4_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view4_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view4_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view5_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view5_CN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view5_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view5_CNH", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view5_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view5_EN", resourceCulture);
            }
        }

        internal static string MainForm_ToolStripMenuItem_view6_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuItem_view6_CN", resourceCulture);
            }
        }
    }
}
