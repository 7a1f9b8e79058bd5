namespace ActivityLibraryComFunction.ImageLanguage {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class PicStrImage {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ActivityLibraryComFunction.ImageLanguage.PicStrImage", typeof(PicStrImage).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static string FormAbout_butAbout_EN {
            get {
                return ResourceManager.GetString("FormAbout_butAbout_EN", resourceCulture);
            }
        }
        
        internal static string FormAbout_FormAbout_CN {
            get {
                return ResourceManager.GetString("FormAbout_FormAbout_CN", resourceCulture);
            }
        }
        
        internal static string FormAbout_FormAbout_CNH {
            get {
                return ResourceManager.GetString("FormAbout_FormAbout_CNH", resourceCulture);
            }
        }
        
        internal static string FormAbout_FormAbout_EN {
            get {
                return ResourceManager.GetString("FormAbout_FormAbout_EN", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason1_CN {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason1_CN", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason1_CNH {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason1_CNH", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason1_EN {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason1_EN", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason2_CN {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason2_CN", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason2_CNH {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason2_CNH", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason2_EN {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason2_EN", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason3_CN {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason3_CN", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason3_CNH {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason3_CNH", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason3_EN {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason3_EN", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason4_CN {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason4_CN", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason4_CNH {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason4_CNH", resourceCulture);
            }
        }
        
        internal static string FormFunction_alarmReason4_EN {
            get {
                return ResourceManager.GetString("FormFunction_alarmReason4_EN", resourceCulture);
            }
        }
        
        internal static string FormFunction_newVersion_CN {
            get {
                return ResourceManager.GetString("FormFunction_newVersion_CN", resourceCulture);
            }
        }
        
        internal static string FormFunction_newVersion_CNH {
            get {
                return ResourceManager.GetString("FormFunction_newVersion_CNH", resourceCulture);
            }
        }
        
        internal static string FormFunction_newVersion_EN {
            get {
                return ResourceManager.GetString("FormFunction_newVersion_EN", resourceCulture);
            }
        }
        
        internal static string FormFunction_newVersion2_CN {
            get {
                return ResourceManager.GetString("FormFunction_newVersion2_CN", resourceCulture);
            }
        }
        
        internal static string FormFunction_newVersion2_CNH {
            get {
                return ResourceManager.GetString("FormFunction_newVersion2_CNH", resourceCulture);
            }
        }
        
        internal static string FormFunction_newVersion2_EN {
            get {
                return ResourceManager.GetString("FormFunction_newVersion2_EN", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage_CN {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage_CN", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage_CNH {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage_CNH", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage_EN {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage_EN", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage2_CN {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage2_CN", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage2_CNH {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage2_CNH", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage2_EN {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage2_EN", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage3_CN {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage3_CN", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage3_CNH {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage3_CNH", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage3_EN {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage3_EN", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage4_CN {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage4_CN", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage4_CNH {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage4_CNH", resourceCulture);
            }
        }
        
        internal static string FormFunction_updateSuccessMessage4_EN {
            get {
                return ResourceManager.GetString("FormFunction_updateSuccessMessage4_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnCancel_CN {
            get {
                return ResourceManager.GetString("FormSetting_btnCancel_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnCancel_CNH {
            get {
                return ResourceManager.GetString("FormSetting_btnCancel_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnCancel_EN {
            get {
                return ResourceManager.GetString("FormSetting_btnCancel_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnColor_CN {
            get {
                return ResourceManager.GetString("FormSetting_btnColor_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnColor_CNH {
            get {
                return ResourceManager.GetString("FormSetting_btnColor_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnColor_EN {
            get {
                return ResourceManager.GetString("FormSetting_btnColor_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnConfirm_CN {
            get {
                return ResourceManager.GetString("FormSetting_btnConfirm_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnConfirm_CNH {
            get {
                return ResourceManager.GetString("FormSetting_btnConfirm_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnConfirm_EN {
            get {
                return ResourceManager.GetString("FormSetting_btnConfirm_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnDefault_CN {
            get {
                return ResourceManager.GetString("FormSetting_btnDefault_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnDefault_CNH {
            get {
                return ResourceManager.GetString("FormSetting_btnDefault_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnDefault_EN {
            get {
                return ResourceManager.GetString("FormSetting_btnDefault_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnFont_CN {
            get {
                return ResourceManager.GetString("FormSetting_btnFont_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnFont_CNH {
            get {
                return ResourceManager.GetString("FormSetting_btnFont_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_btnFont_EN {
            get {
                return ResourceManager.GetString("FormSetting_btnFont_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_checkNum_CN {
            get {
                return ResourceManager.GetString("FormSetting_checkNum_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_checkNum_CNH {
            get {
                return ResourceManager.GetString("FormSetting_checkNum_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_checkNum_EN {
            get {
                return ResourceManager.GetString("FormSetting_checkNum_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbType1_CN {
            get {
                return ResourceManager.GetString("FormSetting_cmbType1_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbType1_CNH {
            get {
                return ResourceManager.GetString("FormSetting_cmbType1_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbType1_EN {
            get {
                return ResourceManager.GetString("FormSetting_cmbType1_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbType2_CN {
            get {
                return ResourceManager.GetString("FormSetting_cmbType2_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbType2_CNH {
            get {
                return ResourceManager.GetString("FormSetting_cmbType2_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbType2_EN {
            get {
                return ResourceManager.GetString("FormSetting_cmbType2_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbUpDown1_CN {
            get {
                return ResourceManager.GetString("FormSetting_cmbUpDown1_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbUpDown1_CNH {
            get {
                return ResourceManager.GetString("FormSetting_cmbUpDown1_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbUpDown1_EN {
            get {
                return ResourceManager.GetString("FormSetting_cmbUpDown1_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbUpDown2_CN {
            get {
                return ResourceManager.GetString("FormSetting_cmbUpDown2_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbUpDown2_CNH {
            get {
                return ResourceManager.GetString("FormSetting_cmbUpDown2_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_cmbUpDown2_EN {
            get {
                return ResourceManager.GetString("FormSetting_cmbUpDown2_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle1_CN {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle1_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle1_CNH {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle1_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle1_EN {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle1_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle2_CN {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle2_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle2_CNH {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle2_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle2_EN {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle2_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle3_CN {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle3_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle3_CNH {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle3_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle3_EN {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle3_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle4_CN {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle4_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle4_CNH {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle4_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle4_EN {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle4_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle5_CN {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle5_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle5_CNH {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle5_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_comboColorStyle5_EN {
            get {
                return ResourceManager.GetString("FormSetting_comboColorStyle5_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_contractNM_CN {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_contractNM_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_contractNM_CNH {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_contractNM_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_contractNM_EN {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_contractNM_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_currency_CN {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_currency_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_currency_CNH {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_currency_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_currency_EN {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_currency_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_currentPrice_CN {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_currentPrice_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_currentPrice_CNH {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_currentPrice_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_currentPrice_EN {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_currentPrice_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_tradeVol_CN {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_tradeVol_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_tradeVol_CNH {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_tradeVol_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_dataGridViewDemo_tradeVol_EN {
            get {
                return ResourceManager.GetString("FormSetting_dataGridViewDemo_tradeVol_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_FormSetting_CN {
            get {
                return ResourceManager.GetString("FormSetting_FormSetting_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_FormSetting_CNH {
            get {
                return ResourceManager.GetString("FormSetting_FormSetting_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_FormSetting_EN {
            get {
                return ResourceManager.GetString("FormSetting_FormSetting_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyDay_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyDay_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyDay_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyDay_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyDay_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyDay_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyDay2_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyDay2_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyDay2_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyDay2_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyDay2_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyDay2_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyMin_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyMin_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyMin_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyMin_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyMin_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyMin_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyMin2_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyMin2_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyMin2_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyMin2_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnyMin2_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnyMin2_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnySec_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnySec_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnySec_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblAnySec_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnySec_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnySec_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnySec2_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnySec2_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnySec2_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblAnySec2_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblAnySec2_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblAnySec2_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblCat_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblCat_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblCat_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblCat_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblCat_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblCat_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblCellHeight_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblCellHeight_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblCellHeight_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblCellHeight_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblCellHeight_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblCellHeight_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblChange_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblChange_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblChange_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblChange_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblChange_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblChange_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblDown_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblDown_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblDown_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblDown_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblDown_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblDown_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblHidePrice_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblHidePrice_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblHidePrice_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblHidePrice_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblHidePrice_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblHidePrice_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblNoChange_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblNoChange_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblNoChange_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblNoChange_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblNoChange_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblNoChange_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSaveLayoutWithExist_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblSaveLayoutWithExist_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSaveLayoutWithExist_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblSaveLayoutWithExist_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSaveLayoutWithExist_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblSaveLayoutWithExist_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSaveLogDays_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblSaveLogDays_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSaveLogDays_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblSaveLogDays_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSaveLogDays_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblSaveLogDays_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSaveLogDays2_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblSaveLogDays2_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSaveLogDays2_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblSaveLogDays2_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSaveLogDays2_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblSaveLogDays2_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSolution_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblSolution_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSolution_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblSolution_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblSolution_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblSolution_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblUp_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblUp_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblUp_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblUp_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblUp_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblUp_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblUpDown_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblUpDown_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblUpDown_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblUpDown_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblUpDown_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblUpDown_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblUseLayoutFromStart_CN {
            get {
                return ResourceManager.GetString("FormSetting_lblUseLayoutFromStart_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblUseLayoutFromStart_CNH {
            get {
                return ResourceManager.GetString("FormSetting_lblUseLayoutFromStart_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_lblUseLayoutFromStart_EN {
            get {
                return ResourceManager.GetString("FormSetting_lblUseLayoutFromStart_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_tabSetting_tabPagePicColor_CN {
            get {
                return ResourceManager.GetString("FormSetting_tabSetting_tabPagePicColor_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_tabSetting_tabPagePicColor_CNH {
            get {
                return ResourceManager.GetString("FormSetting_tabSetting_tabPagePicColor_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_tabSetting_tabPagePicColor_EN {
            get {
                return ResourceManager.GetString("FormSetting_tabSetting_tabPagePicColor_EN", resourceCulture);
            }
        }
        
        internal static string FormSetting_tabSetting_tabPageSystem_CN {
            get {
                return ResourceManager.GetString("FormSetting_tabSetting_tabPageSystem_CN", resourceCulture);
            }
        }
        
        internal static string FormSetting_tabSetting_tabPageSystem_CNH {
            get {
                return ResourceManager.GetString("FormSetting_tabSetting_tabPageSystem_CNH", resourceCulture);
            }
        }
        
        internal static string FormSetting_tabSetting_tabPageSystem_EN {
            get {
                return ResourceManager.GetString("FormSetting_tabSetting_tabPageSystem_EN", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_btnCancel_CN {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_btnCancel_CN", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_btnCancel_CNH {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_btnCancel_CNH", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_btnCancel_EN {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_btnCancel_EN", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_btnUpdate_CN {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_btnUpdate_CN", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_btnUpdate_CNH {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_btnUpdate_CNH", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_btnUpdate_EN {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_btnUpdate_EN", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_FormUpdateVersionInput_CN {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_FormUpdateVersionInput_CN", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_FormUpdateVersionInput_CNH {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_FormUpdateVersionInput_CNH", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_FormUpdateVersionInput_EN {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_FormUpdateVersionInput_EN", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_lblInfo_CN {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_lblInfo_CN", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_lblInfo_CNH {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_lblInfo_CNH", resourceCulture);
            }
        }
        
        internal static string FormUpdateVersionInput_lblInfo_EN {
            get {
                return ResourceManager.GetString("FormUpdateVersionInput_lblInfo_EN", resourceCulture);
            }
        }
        
        internal static string GlobalFunction_BUYSELL_HIGHLIGHT_CN {
            get {
                return ResourceManager.GetString("GlobalFunction_BUYSELL_HIGHLIGHT_CN", resourceCulture);
            }
        }
        
        internal static string GlobalFunction_BUYSELL_HIGHLIGHT_CNH {
            get {
                return ResourceManager.GetString("GlobalFunction_BUYSELL_HIGHLIGHT_CNH", resourceCulture);
            }
        }
        
        internal static string GlobalFunction_BUYSELL_HIGHLIGHT_EN {
            get {
                return ResourceManager.GetString("GlobalFunction_BUYSELL_HIGHLIGHT_EN", resourceCulture);
            }
        }
        
        internal static string GlobalFunction_CHANGE_BACK_HIGHLIGHT_CN {
            get {
                return ResourceManager.GetString("GlobalFunction_CHANGE_BACK_HIGHLIGHT_CN", resourceCulture);
            }
        }
        
        internal static string GlobalFunction_CHANGE_BACK_HIGHLIGHT_CNH {
            get {
                return ResourceManager.GetString("GlobalFunction_CHANGE_BACK_HIGHLIGHT_CNH", resourceCulture);
            }
        }
        
        internal static string GlobalFunction_CHANGE_BACK_HIGHLIGHT_EN {
            get {
                return ResourceManager.GetString("GlobalFunction_CHANGE_BACK_HIGHLIGHT_EN", resourceCulture);
            }
        }
        
        internal static string GlobalFunction_CHANGE_COLOR_CN {
            get {
                return ResourceManager.GetString("GlobalFunction_CHANGE_COLOR_CN", resourceCulture);
            }
        }
    }
}
