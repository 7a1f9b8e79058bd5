namespace ActivityLibraryComFunction.ImageLanguage {
    internal partial class PicStrImage {
        
        internal static string MainForm_btn1M_CN {
            get {
                return ResourceManager.GetString("MainForm_btn1M_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn1M_CNH {
            get {
                return ResourceManager.GetString("MainForm_btn1M_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btn1M_EN {
            get {
                return ResourceManager.GetString("MainForm_btn1M_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn240M_CN {
            get {
                return ResourceManager.GetString("MainForm_btn240M_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn240M_CNH {
            get {
                return ResourceManager.GetString("MainForm_btn240M_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btn240M_EN {
            get {
                return ResourceManager.GetString("MainForm_btn240M_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn30M_CN {
            get {
                return ResourceManager.GetString("MainForm_btn30M_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn30M_CNH {
            get {
                return ResourceManager.GetString("MainForm_btn30M_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btn30M_EN {
            get {
                return ResourceManager.GetString("MainForm_btn30M_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn30S_CN {
            get {
                return ResourceManager.GetString("MainForm_btn30S_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn30S_CNH {
            get {
                return ResourceManager.GetString("MainForm_btn30S_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btn30S_EN {
            get {
                return ResourceManager.GetString("MainForm_btn30S_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn3M_CN {
            get {
                return ResourceManager.GetString("MainForm_btn3M_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn3M_CNH {
            get {
                return ResourceManager.GetString("MainForm_btn3M_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btn3M_EN {
            get {
                return ResourceManager.GetString("MainForm_btn3M_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn5M_CN {
            get {
                return ResourceManager.GetString("MainForm_btn5M_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn5M_CNH {
            get {
                return ResourceManager.GetString("MainForm_btn5M_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btn5M_EN {
            get {
                return ResourceManager.GetString("MainForm_btn5M_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn60M_CN {
            get {
                return ResourceManager.GetString("MainForm_btn60M_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btn60M_CNH {
            get {
                return ResourceManager.GetString("MainForm_btn60M_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btn60M_EN {
            get {
                return ResourceManager.GetString("MainForm_btn60M_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnDay_CN {
            get {
                return ResourceManager.GetString("MainForm_btnDay_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnDay_CNH {
            get {
                return ResourceManager.GetString("MainForm_btnDay_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btnDay_EN {
            get {
                return ResourceManager.GetString("MainForm_btnDay_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnHome_CN {
            get {
                return ResourceManager.GetString("MainForm_btnHome_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnHome_CNH {
            get {
                return ResourceManager.GetString("MainForm_btnHome_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btnHome_EN {
            get {
                return ResourceManager.GetString("MainForm_btnHome_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMonth_CN {
            get {
                return ResourceManager.GetString("MainForm_btnMonth_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMonth_CNH {
            get {
                return ResourceManager.GetString("MainForm_btnMonth_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMonth_EN {
            get {
                return ResourceManager.GetString("MainForm_btnMonth_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMultD_CN {
            get {
                return ResourceManager.GetString("MainForm_btnMultD_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMultD_CNH {
            get {
                return ResourceManager.GetString("MainForm_btnMultD_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMultD_EN {
            get {
                return ResourceManager.GetString("MainForm_btnMultD_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMultM_CN {
            get {
                return ResourceManager.GetString("MainForm_btnMultM_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMultM_CNH {
            get {
                return ResourceManager.GetString("MainForm_btnMultM_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMultM_EN {
            get {
                return ResourceManager.GetString("MainForm_btnMultM_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMultS_CN {
            get {
                return ResourceManager.GetString("MainForm_btnMultS_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMultS_CNH {
            get {
                return ResourceManager.GetString("MainForm_btnMultS_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btnMultS_EN {
            get {
                return ResourceManager.GetString("MainForm_btnMultS_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnTick_CN {
            get {
                return ResourceManager.GetString("MainForm_btnTick_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnTick_CNH {
            get {
                return ResourceManager.GetString("MainForm_btnTick_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btnTick_EN {
            get {
                return ResourceManager.GetString("MainForm_btnTick_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnTime_CN {
            get {
                return ResourceManager.GetString("MainForm_btnTime_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnTime_CNH {
            get {
                return ResourceManager.GetString("MainForm_btnTime_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btnTime_EN {
            get {
                return ResourceManager.GetString("MainForm_btnTime_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnWeek_CN {
            get {
                return ResourceManager.GetString("MainForm_btnWeek_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnWeek_CNH {
            get {
                return ResourceManager.GetString("MainForm_btnWeek_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btnWeek_EN {
            get {
                return ResourceManager.GetString("MainForm_btnWeek_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnYear_CN {
            get {
                return ResourceManager.GetString("MainForm_btnYear_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_btnYear_CNH {
            get {
                return ResourceManager.GetString("MainForm_btnYear_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_btnYear_EN {
            get {
                return ResourceManager.GetString("MainForm_btnYear_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_changeKWinMessage_CN {
            get {
                return ResourceManager.GetString("MainForm_changeKWinMessage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_changeKWinMessage_CNH {
            get {
                return ResourceManager.GetString("MainForm_changeKWinMessage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_changeKWinMessage_EN {
            get {
                return ResourceManager.GetString("MainForm_changeKWinMessage_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_delAllContract_CN {
            get {
                return ResourceManager.GetString("MainForm_delAllContract_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_delAllContract_CNH {
            get {
                return ResourceManager.GetString("MainForm_delAllContract_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_delAllContract_EN {
            get {
                return ResourceManager.GetString("MainForm_delAllContract_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_delAllContract2_CN {
            get {
                return ResourceManager.GetString("MainForm_delAllContract2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_delAllContract2_CNH {
            get {
                return ResourceManager.GetString("MainForm_delAllContract2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_delAllContract2_EN {
            get {
                return ResourceManager.GetString("MainForm_delAllContract2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_delAllContract3_CN {
            get {
                return ResourceManager.GetString("MainForm_delAllContract3_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_delAllContract3_CNH {
            get {
                return ResourceManager.GetString("MainForm_delAllContract3_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_delAllContract3_EN {
            get {
                return ResourceManager.GetString("MainForm_delAllContract3_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_delContractMessage_CN {
            get {
                return ResourceManager.GetString("MainForm_delContractMessage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_delContractMessage_CNH {
            get {
                return ResourceManager.GetString("MainForm_delContractMessage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_delContractMessage_EN {
            get {
                return ResourceManager.GetString("MainForm_delContractMessage_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_delContractMessage2_CN {
            get {
                return ResourceManager.GetString("MainForm_delContractMessage2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_delContractMessage2_CNH {
            get {
                return ResourceManager.GetString("MainForm_delContractMessage2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_delContractMessage2_EN {
            get {
                return ResourceManager.GetString("MainForm_delContractMessage2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_delWinMessage_CN {
            get {
                return ResourceManager.GetString("MainForm_delWinMessage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_delWinMessage_CNH {
            get {
                return ResourceManager.GetString("MainForm_delWinMessage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_delWinMessage_EN {
            get {
                return ResourceManager.GetString("MainForm_delWinMessage_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_delWinMessage2_CN {
            get {
                return ResourceManager.GetString("MainForm_delWinMessage2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_delWinMessage2_CNH {
            get {
                return ResourceManager.GetString("MainForm_delWinMessage2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_delWinMessage2_EN {
            get {
                return ResourceManager.GetString("MainForm_delWinMessage2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_KLine_CN {
            get {
                return ResourceManager.GetString("MainForm_KLine_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_KLine_CNH {
            get {
                return ResourceManager.GetString("MainForm_KLine_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_KLine_EN {
            get {
                return ResourceManager.GetString("MainForm_KLine_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_languageMessage_CN {
            get {
                return ResourceManager.GetString("MainForm_languageMessage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_languageMessage_CNH {
            get {
                return ResourceManager.GetString("MainForm_languageMessage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_languageMessage_EN {
            get {
                return ResourceManager.GetString("MainForm_languageMessage_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_LoginConnectError_CN {
            get {
                return ResourceManager.GetString("MainForm_LoginConnectError_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_LoginConnectError_CNH {
            get {
                return ResourceManager.GetString("MainForm_LoginConnectError_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_LoginConnectError_EN {
            get {
                return ResourceManager.GetString("MainForm_LoginConnectError_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_MainForm_CN {
            get {
                return ResourceManager.GetString("MainForm_MainForm_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_MainForm_CNH {
            get {
                return ResourceManager.GetString("MainForm_MainForm_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_MainForm_EN {
            get {
                return ResourceManager.GetString("MainForm_MainForm_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_MainTab_tabPage1_CN {
            get {
                return ResourceManager.GetString("MainForm_MainTab_tabPage1_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_MainTab_tabPage1_CNH {
            get {
                return ResourceManager.GetString("MainForm_MainTab_tabPage1_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_MainTab_tabPage1_EN {
            get {
                return ResourceManager.GetString("MainForm_MainTab_tabPage1_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_MenuItemProtected_CN {
            get {
                return ResourceManager.GetString("MainForm_MenuItemProtected_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_MenuItemProtected_EN {
            get {
                return ResourceManager.GetString("MainForm_MenuItemProtected_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_movabletextLabel_CN {
            get {
                return ResourceManager.GetString("MainForm_movabletextLabel_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_movabletextLabel_CNH {
            get {
                return ResourceManager.GetString("MainForm_movabletextLabel_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_movabletextLabel_EN {
            get {
                return ResourceManager.GetString("MainForm_movabletextLabel_EN", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap MainForm_One {
            get {
                object obj = ResourceManager.GetObject("MainForm_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string MainForm_printMessage_CN {
            get {
                return ResourceManager.GetString("MainForm_printMessage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_printMessage_CNH {
            get {
                return ResourceManager.GetString("MainForm_printMessage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_printMessage_EN {
            get {
                return ResourceManager.GetString("MainForm_printMessage_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_quiteMessage_CN {
            get {
                return ResourceManager.GetString("MainForm_quiteMessage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_quiteMessage_CNH {
            get {
                return ResourceManager.GetString("MainForm_quiteMessage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_quiteMessage_EN {
            get {
                return ResourceManager.GetString("MainForm_quiteMessage_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_quiteMessage2_CN {
            get {
                return ResourceManager.GetString("MainForm_quiteMessage2_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_quiteMessage2_CNH {
            get {
                return ResourceManager.GetString("MainForm_quiteMessage2_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_quiteMessage2_EN {
            get {
                return ResourceManager.GetString("MainForm_quiteMessage2_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_saveBMP_CN {
            get {
                return ResourceManager.GetString("MainForm_saveBMP_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_saveBMP_CNH {
            get {
                return ResourceManager.GetString("MainForm_saveBMP_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_saveBMP_EN {
            get {
                return ResourceManager.GetString("MainForm_saveBMP_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_saveLayoutMessage_CN {
            get {
                return ResourceManager.GetString("MainForm_saveLayoutMessage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_saveLayoutMessage_CNH {
            get {
                return ResourceManager.GetString("MainForm_saveLayoutMessage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_saveLayoutMessage_EN {
            get {
                return ResourceManager.GetString("MainForm_saveLayoutMessage_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_selContractMessage_CN {
            get {
                return ResourceManager.GetString("MainForm_selContractMessage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_selContractMessage_CNH {
            get {
                return ResourceManager.GetString("MainForm_selContractMessage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_selContractMessage_EN {
            get {
                return ResourceManager.GetString("MainForm_selContractMessage_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_selWinMessage_CN {
            get {
                return ResourceManager.GetString("MainForm_selWinMessage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_selWinMessage_CNH {
            get {
                return ResourceManager.GetString("MainForm_selWinMessage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_selWinMessage_EN {
            get {
                return ResourceManager.GetString("MainForm_selWinMessage_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButShowPicTool_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripButShowPicTool_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButShowPicTool_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripButShowPicTool_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButShowPicTool_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripButShowPicTool_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonDelete_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonDelete_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonDelete_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonDelete_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonDelete_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonDelete_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonH_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonH_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonH_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonH_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonH_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonH_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonPrice_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonPrice_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonPrice_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonPrice_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonPrice_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonPrice_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonV_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonV_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonV_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonV_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripButtonV_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripButtonV_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenu_UnConnectMarket_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenu_UnConnectMarket_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenu_UnConnectMarket_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenu_UnConnectMarket_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenu_UnConnectMarket_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenu_UnConnectMarket_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenu_UnConnectMessage_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenu_UnConnectMessage_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenu_UnConnectMessage_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenu_UnConnectMessage_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenu_UnConnectMessage_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenu_UnConnectMessage_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuAddFastOrder_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuAddFastOrder_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuAddFastOrder_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuAddFastOrder_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuAddFastOrder_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuAddFastOrder_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuAnay_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuAnay_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuAnay_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuAnay_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuAnay_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuAnay_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuArc_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuArc_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuArc_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuArc_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuArc_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuArc_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuAttachedOne_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuAttachedOne_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuAttachedOne_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuAttachedOne_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuAttachedOne_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuAttachedOne_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuAttachedTwo_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuAttachedTwo_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuAttachedTwo_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuAttachedTwo_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuAttachedTwo_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuAttachedTwo_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuBackTrend_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuBackTrend_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuBackTrend_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuBackTrend_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuBackTrend_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuBackTrend_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuBAR_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuBAR_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuBAR_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuBAR_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuBAR_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuBAR_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuClear_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuClear_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuClear_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuClear_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuClear_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuClear_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuClose_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuClose_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuClose_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuClose_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuClose_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuClose_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuCommInfo_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuCommInfo_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuCommInfo_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuCommInfo_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuCommInfo_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuCommInfo_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuConfig_CN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuConfig_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuConfig_CNH {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuConfig_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_toolStripMenuConfig_EN {
            get {
                return ResourceManager.GetString("MainForm_toolStripMenuConfig_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuCurrent_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuCurrent_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuCurrent_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuCurrent_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuCurrent_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuCurrent_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuCycle_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuCycle_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuCycle_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuCycle_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuCycle_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuCycle_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDecimal_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDecimal_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDecimal_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDecimal_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDecimal_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDecimal_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDegreeL_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDegreeL_CN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDegreeL_CNH {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDegreeL_CNH", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDegreeL_EN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDegreeL_EN", resourceCulture);
            }
        }
        
        internal static string MainForm_ToolStripMenuDelete_CN {
            get {
                return ResourceManager.GetString("MainForm_ToolStripMenuDelete_CN", resourceCulture);
            }
        }
    }
}
