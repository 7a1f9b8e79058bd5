/*
 * Static helpers for a WinForms market-chart client. They build KLineInfo descriptors either from
 * the shared current contract (gExChangeNo, gCommodityNo, gContractNo) or from a StockInfo. They
 * wrap those descriptors, or market data, in InfoClass messages tagged by a MesType string and
 * pass them to the three chart form types through SetInInfo. Other methods swap the chart docked
 * in a parent, track selectedControl, build the market subscription string, save layouts, load
 * options and alarms into GlobalValue, check price alarms and build indicator menus from a file.
 * The shared contract fields must be set before a chart is created or changed, and most methods
 * catch exceptions, call logException and return a fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ActivityLibraryComFunction;
using ActivityLibraryMarket;
using CybeRa;
using System.IO;
using ClassLibraryGlobalValue;
using System.Diagnostics;
using ClassLibrarySocket;
using CommonFunction;
using CommonClassLib;
using CybeRa.common;
using System.Collections.Concurrent;
using System.Windows.Documents;
using System.Drawing;


namespace WFAClient
{
    public class FormFunction
    {
        /// <summary>
        /// Current contract shared by the whole client. The create*Info overloads without a
        /// StockInfo copy these three values into every descriptor they build. setContract,
        /// setKlineInfoFromFile and selectControlChange overwrite them, and the initializers hold
        /// until one of those runs.
        /// </summary>
        public static string gExChangeNo = "LME";
        public static string gCommodityNo = "CA";
        public static string gContractNo = "3M";
        /// <summary>
        /// Current display type, written by setKlineInfoFromFile, setMarketTypeByClick and
        /// selectControlChange. Methods in this class that take a marketType parameter shadow this
        /// field, so inside them the name means the argument, not this value.
        /// </summary>
        public static string marketType = MarketConst.DAY;//当前显示的Tab类型
        /// <summary>
        /// Resource section name passed to Function.getStrValueFromResx when the update, version
        /// and alarm code looks up localized text.
        /// </summary>
        public readonly static string className = "FormFunction";
        private const String MarketPicKlineForm = "MarketPicKlineForm_";
        private const String MarketPicForm = "MarketPicForm_";
        private const String MarketPicMinute = "MarketPicMinute_";
        private const String MarketGridForm = "MarketGridForm";
        /// <summary>
        /// The chart the user last selected. The AddOrNot* methods and getFormBeforeClose set it.
        /// The menu DropDownOpening handlers and SetPicMenuEnevtFunction read it, so they act on
        /// whatever it holds at the moment the menu opens or is clicked.
        /// </summary>
        public static Control selectedControl;//当前选中的K线界面对象

        public static double FormMinWidth = 450;
        public static double FormMinHeight = 250;



        #region 显示K线的基本方法
        /// <summary>
        /// Sends a newly created K-line form its first descriptor, built from the shared contract
        /// plus the given type, as MesType "0". changeKline calls this right after creating a form,
        /// while existing forms get MesType "2" through sendChangeKLineInfo. If createKlineInfo
        /// fails it returns null, and that null is still sent as ob.
        /// </summary>
        public static void sendKLineBaseInfo(MarketPicKlineForm form, string marketType)
        {
            try
            {
                KLineInfo kLineInfo = createKlineInfo(marketType);
                InfoClass info = new InfoClass();
                info.MesType = "0";
                info.ob = kLineInfo;
                form.SetInInfo(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

        /// <summary>
        /// Same as the overload above, but exchange, commodity and contract come from stockInfo
        /// instead of the shared fields, so the result does not depend on setContract having run.
        /// </summary>
        public static void sendKLineBaseInfo(MarketPicKlineForm form, string marketType, StockInfo stockInfo)
        {
            try
            {
                KLineInfo kLineInfo = createKlineInfo(marketType, stockInfo);
                InfoClass info = new InfoClass();
                info.MesType = "0";
                info.ob = kLineInfo;
                form.SetInInfo(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

        /// <summary>
        /// 修改K线的显示类型，分秒日等
        /// </summary>
        public static bool sendChangeKLineInfo(MarketPicKlineForm form, string marketType)
        {
            // Returns true when a change message was sent, and false when it was skipped or
            // failed; changeKline passes this value back to its own caller.
            try
            {
                // Skip rule: when the form already shows this type for the shared contract,
                // nothing is sent and false is returned, except for the ANY_DAYS, ANY_MINUTES and
                // ANY_SECONDS types. changeKline copies new span values into the form before
                // calling here, and this exception lets a same-type request carrying those spans
                // still reach the form. Example: a form on DAY asked for DAY again returns false,
                // while a form on ANY_DAYS asked for ANY_DAYS is re-sent.
                if (marketType.Equals(form.getKLineInfo().klineType)
                    && gCommodityNo.Equals(form.getKLineInfo().commodityNo)
                    && gContractNo.Equals(form.getKLineInfo().contactNo)
                    && gExChangeNo.Equals(form.getKLineInfo().exChangeNo))
                {
                    if (!MarketConst.ANY_DAYS.Equals(marketType)
                        && !MarketConst.ANY_MINUTES.Equals(marketType)
                        && !MarketConst.ANY_SECONDS.Equals(marketType))
                    {
                        return false;
                    }
                }
                // MesType "2" marks a change for a form that already exists, as opposed to the "0"
                // base message a new form receives.
                KLineInfo kLineInfo = createKlineInfo(marketType);
                InfoClass info = new InfoClass();
                info.MesType = "2";
                info.ob = kLineInfo;
                form.SetInInfo(info);
                return true;
            }
            catch (Exception ex)
            {
                logException(ex);
                return false;
            }

        }

        /// <summary>
        /// 修改K线的显示类型，分秒日等
        /// </summary>
        public static bool sendChangeKLineInfo(MarketPicKlineForm form, string marketType, StockInfo stockInfo)
        {
            // Unlike the overload above there is no same-contract check: a message is sent on
            // every call, and true is returned unless building or sending throws.
            try
            {
                KLineInfo kLineInfo = createKlineInfo(marketType, stockInfo);
                InfoClass info = new InfoClass();
                info.MesType = "2";
                info.ob = kLineInfo;
                form.SetInInfo(info);
                return true;
            }
            catch (Exception ex)
            {
                logException(ex);
                return false;
            }

        }        

        #endregion

        #region 显示TIck的基本方法
        /// <summary>
        /// Sends MesType "2" to an existing tick form. The descriptor comes from createKlineInfo,
        /// which fills the same four fields from the shared contract in the same way createTickInfo
        /// does.
        /// </summary>
        public static void sendChangeTick(MarketPicForm form, string marketType)
        {
            try
            {
                KLineInfo kLineInfo = createKlineInfo(marketType);
                InfoClass info = new InfoClass();
                info.MesType = "2";
                info.ob = kLineInfo;
                form.SetInInfo(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// StockInfo overload of sendChangeTick; the contract is derived from stockInfo as in
        /// createKlineInfo(marketType, stockInfo).
        /// </summary>
        public static void sendChangeTick(MarketPicForm form, string marketType, StockInfo stockInfo)
        {
            try
            {
                KLineInfo kLineInfo = createKlineInfo(marketType, stockInfo);
                InfoClass info = new InfoClass();
                info.MesType = "2";
                info.ob = kLineInfo;
                form.SetInInfo(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        #endregion

        #region 显示Minute的基本方法
        /// <summary>
        /// Sends MesType "2" with the shared contract to an existing minute form; changeTime calls
        /// it after updating the form's DisPlayDays.
        /// </summary>
        public static void sendChangeTime(MarketPicMinute form, string marketType)
        {
            try
            {
                KLineInfo kLineInfo = createKlineInfo(marketType);
                InfoClass info = new InfoClass();
                info.MesType = "2";
                info.ob = kLineInfo;
                form.SetInInfo(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 获取K线参数的方法



        /// <summary>
        /// Builds a descriptor from the shared contract and the given type. The fields receive the
        /// string references current at call time, so a later setContract reassigns the static
        /// fields but leaves descriptors already built unchanged.
        /// </summary>
        public static KLineInfo createKlineInfo(string marketType)
        {
            try
            {
                KLineInfo kLineInfo = new KLineInfo(); ;
                kLineInfo.exChangeNo = gExChangeNo;
                kLineInfo.commodityNo = gCommodityNo;
                kLineInfo.contactNo = gContractNo;
                kLineInfo.klineType = marketType;
                return kLineInfo;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }
        /// <summary>
        /// Builds a descriptor from stockInfo. The contract number is the stock code with every
        /// occurrence of commodityNo removed by String.Replace: code "XY12" with commodityNo "XY"
        /// gives "12". An empty commodityNo makes Replace throw ArgumentException and a null one
        /// throws ArgumentNullException; either way the exception is caught and null is returned.
        /// </summary>
        public static KLineInfo createKlineInfo(string marketType, StockInfo stockInfo)
        {
            try
            {
                KLineInfo kLineInfo = new KLineInfo();
                kLineInfo.exChangeNo = stockInfo.jiaoyisuo;
                kLineInfo.commodityNo = stockInfo.commodityNo;
                kLineInfo.contactNo = stockInfo.code.Replace(stockInfo.commodityNo, "");
                kLineInfo.klineType = marketType;
                return kLineInfo;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// Tick-form counterpart of createKlineInfo, used by sendTickBaseInfo; it fills the same
        /// four fields from the shared contract.
        /// </summary>
        public static KLineInfo createTickInfo(string marketType)
        {
            try
            {
                KLineInfo kLineInfo = new KLineInfo(); ;
                kLineInfo.exChangeNo = gExChangeNo;
                kLineInfo.commodityNo = gCommodityNo;
                kLineInfo.contactNo = gContractNo;
                kLineInfo.klineType = marketType;
                return kLineInfo;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// StockInfo variant. The contract is derived by removing commodityNo from the code, and an
        /// empty or null commodityNo fails the same way as in createKlineInfo.
        /// </summary>
        public static KLineInfo createTickInfo(string marketType, StockInfo stockInfo)
        {
            try
            {
                KLineInfo kLineInfo = new KLineInfo();
                kLineInfo.exChangeNo = stockInfo.jiaoyisuo;
                kLineInfo.commodityNo = stockInfo.commodityNo;
                kLineInfo.contactNo = stockInfo.code.Replace(stockInfo.commodityNo, "");
                kLineInfo.klineType = marketType;
                return kLineInfo;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }


        /// <summary>
        /// Minute-form counterpart of createKlineInfo, used by sendTimeBaseInfo; it fills the same
        /// four fields from the shared contract.
        /// </summary>
        public static KLineInfo createTimeInfo(string marketType)
        {
            try
            {
                KLineInfo kLineInfo = new KLineInfo();
                kLineInfo.exChangeNo = gExChangeNo;
                kLineInfo.commodityNo = gCommodityNo;
                kLineInfo.contactNo = gContractNo;
                kLineInfo.klineType = marketType;
                return kLineInfo;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// StockInfo variant used by the three-argument sendTimeBaseInfo; the contract is derived
        /// by the same prefix removal.
        /// </summary>
        public static KLineInfo createTimeInfo(string marketType, StockInfo stockInfo)
        {
            try
            {
                KLineInfo kLineInfo = new KLineInfo();
                kLineInfo.exChangeNo = stockInfo.jiaoyisuo;
                kLineInfo.commodityNo = stockInfo.commodityNo;
                kLineInfo.contactNo = stockInfo.code.Replace(stockInfo.commodityNo, "");
                kLineInfo.klineType = marketType;
                return kLineInfo;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }



        /// <summary>
        /// 向K线、Tick、Time传送行情信息
        /// </summary>
        public static void sendMarketInfo(StockInfo marketinfo, object objForm)
        {
            // Pushes a market data object to a chart as MesType "1". The target is chosen by
            // runtime type among the three chart classes; any other object, including null, is
            // ignored without error.
            try
            {
                InfoClass info = new InfoClass();
                info.MesType = "1";
                info.ob = marketinfo;
                if (objForm is MarketPicKlineForm)
                    ((MarketPicKlineForm)objForm).SetInInfo(info);
                else if (objForm is MarketPicForm)
                    ((MarketPicForm)objForm).SetInInfo(info);
                else if (objForm is MarketPicMinute)
                    ((MarketPicMinute)objForm).SetInInfo(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 向K线、Tick、Time传送行情信息
        /// </summary>
        public static void sendMarketInfo(MarketInfo marketinfo, object objForm)
        {
            // Same dispatch as the StockInfo overload, for a MarketInfo payload. Both overloads
            // use MesType "1", so only the payload's runtime type tells the two kinds of message
            // apart.
            try
            {
                InfoClass info = new InfoClass();
                info.MesType = "1";
                info.ob = marketinfo;
                if (objForm is MarketPicKlineForm)
                    ((MarketPicKlineForm)objForm).SetInInfo(info);
                else if (objForm is MarketPicForm)
                    ((MarketPicForm)objForm).SetInInfo(info);
                else if (objForm is MarketPicMinute)
                    ((MarketPicMinute)objForm).SetInInfo(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 显示Tick的基本参数
        /// </summary>
        public static void sendTickBaseInfo(MarketPicForm form, string marketType)
        {
            // Sends a newly built tick form its first descriptor as MesType "0"; changeTick calls
            // it right after creating the form.
            try
            {
                KLineInfo kLineInfo = createTickInfo(marketType);
                InfoClass info = new InfoClass();
                info.MesType = "0";
                info.ob = kLineInfo;
                form.SetInInfo(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// 显示Time的基本参数
        /// </summary>
        public static void sendTimeBaseInfo(MarketPicMinute form, string marketType)
        {
            // Sends a newly built minute form its first descriptor as MesType "0"; changeTime
            // passes MarketConst.MIN01 here whatever its own marketType argument is.
            try
            {
                KLineInfo kLineInfo = createTimeInfo(marketType);
                InfoClass info = new InfoClass();
                info.MesType = "0";
                info.ob = kLineInfo;
                form.SetInInfo(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 显示Time的基本参数
        /// </summary>
        public static void sendTimeBaseInfo(MarketPicMinute form, string marketType, StockInfo stockInfo)
        {
            // StockInfo variant of sendTimeBaseInfo; exchange, commodity and contract come from
            // stockInfo.
            try
            {
                KLineInfo kLineInfo = createTimeInfo(marketType, stockInfo);
                InfoClass info = new InfoClass();
                info.MesType = "0";
                info.ob = kLineInfo;
                form.SetInInfo(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 修改行情数据的不同类型的报价窗口
        /// <summary>
        /// Collects the live chart forms in dicForm that show a given instrument. code is compared
        /// with commodityNo + contactNo, so exchange "X" and code "CA3M" match a descriptor with
        /// exChangeNo "X", commodityNo "CA" and contactNo "3M". A K-line form is also matched on
        /// its attached descriptor (GetAttachInfo), and it is added twice when both descriptors
        /// match. If anything throws, the method returns null rather than a partial list.
        /// </summary>
        public static List<Object> getPicForms(string exChangeNo, string code, Dictionary<string, Control> dicForm)
        {
            try
            {
                List<Object> lstForm = new List<object>();
                foreach (KeyValuePair<string, Control> ctrl in dicForm)
                {
                    // Skips disposed controls and controls whose window handle has not been
                    // created yet, so only forms that currently exist on screen are returned.
                    if (ctrl.Value.IsDisposed || !ctrl.Value.Created)
                    {
                        continue;
                    }
                    Control form = ctrl.Value;
                    //页面不存在
                    if (form == null)
                    {
                        continue;
                    }
                    // Both descriptors start as new objects, and only the matching chart type
                    // replaces them. Tick and minute forms therefore keep a freshly constructed
                    // KLineInfo as their attached descriptor, and that object is still compared
                    // below.
                    KLineInfo kLineInfo = new KLineInfo();
                    KLineInfo kLineInfoAttch=new KLineInfo();
                    if (form is MarketPicKlineForm && form != null)
                    {
                        kLineInfo = ((MarketPicKlineForm)form).getKLineInfo();
                        kLineInfoAttch = ((MarketPicKlineForm)form).GetAttachInfo;
                    }
                    else if (form is MarketPicForm && form != null)
                    {
                        kLineInfo = ((MarketPicForm)form).getKLineInfo();
                    }
                    else if (form is MarketPicMinute && form != null)
                    {
                        kLineInfo = ((MarketPicMinute)form).getKLineInfo();
                    }
                    // A form whose getKLineInfo returns null is not matched on its main
                    // descriptor, but it can still match through the attached one.
                    if (kLineInfo!=null)
                        if (exChangeNo.Equals(kLineInfo.exChangeNo) && code.Equals(kLineInfo.commodityNo + kLineInfo.contactNo))
                        {
                            lstForm.Add(form);
                        }
                    if (kLineInfoAttch != null)
                    {
                        if (exChangeNo.Equals(kLineInfoAttch.exChangeNo) && code.Equals(kLineInfoAttch.commodityNo + kLineInfoAttch.contactNo))
                        {
                            lstForm.Add(form);
                        }
                    }
                }
                return lstForm;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }
        #endregion

        #region 界面修改特效的调整

        /// <summary>
        /// 显示K线界面
        /// </summary>
        public static bool changeKline(ref Control CurrentSelectedControl, string marketType, MainWindow e, bool needFront)
        {
            // Switches the selected area to a K-line chart. An existing K-line form keeps its
            // window and only receives a change message. Any other Form is closed and replaced by
            // a new K-line form in the same parent, and CurrentSelectedControl is updated to point
            // at it. Returns false for a null or disposed control, a non-Form control or an error;
            // otherwise it returns the send result or true.
            try
            {
                if (CurrentSelectedControl != null && !CurrentSelectedControl.IsDisposed)
                {
                    if (CurrentSelectedControl is MarketPicKlineForm)
                    {
                        // For the ANY_* types, the span values from GlobalValue are copied into
                        // the form before the change message, but only when needFront is true.
                        if (needFront && (MarketConst.ANY_DAYS.Equals(marketType) || MarketConst.ANY_MINUTES.Equals(marketType)
                            || MarketConst.ANY_SECONDS.Equals(marketType)))
                        {
                            ((MarketPicKlineForm)CurrentSelectedControl).myAnyDays = GlobalValue.anyDays;
                            ((MarketPicKlineForm)CurrentSelectedControl).myAnyMins = GlobalValue.anyMins;
                            ((MarketPicKlineForm)CurrentSelectedControl).myAnySecs = GlobalValue.anySecs;
                        }

                        // When the form already shows this type and contract and the type is not
                        // an ANY_* one, sendChangeKLineInfo returns false. Nothing then changes
                        // apart from the optional bring-to-front below.
                        bool sendInfo = sendChangeKLineInfo(((MarketPicKlineForm)CurrentSelectedControl), marketType);
                        if (needFront)
                        {
                            CurrentSelectedControl.BringToFront();
                            CurrentSelectedControl.Focus();
                        }
                        return sendInfo;
                    }
                    else
                    {
                        if (!(CurrentSelectedControl is MarketPicKlineForm) && CurrentSelectedControl is Form)
                        {
                            // The parent is read before Close. Closing a modeless form disposes
                            // it, and disposing removes it from its parent, so afterwards the
                            // container would no longer be reachable through it.
                            Control p = CurrentSelectedControl.Parent;

                            ((Form)CurrentSelectedControl).Close();

                            // The new form's info events are routed to the main window's
                            // Fr_fInfoEvent handler, the same wiring changeTick and changeTime use
                            // for their forms.
                            MarketPicKlineForm pic = new MarketPicKlineForm();
                            pic.fInfoEvent += new InfoEventHandler.FormInfoEventHandler(e.Fr_fInfoEvent);
                            // This hides every control already in p and docks pic to fill it, so
                            // the replacement is the only visible child.
                            setMarketKlineFormProperty(ref pic, p, e);
                            p.Controls.Add(pic);

                            if (needFront && (MarketConst.ANY_DAYS.Equals(marketType) || MarketConst.ANY_MINUTES.Equals(marketType)
                                || MarketConst.ANY_SECONDS.Equals(marketType)))
                            {
                                pic.myAnyDays = GlobalValue.anyDays;
                                pic.myAnyMins = GlobalValue.anyMins;
                                pic.myAnySecs = GlobalValue.anySecs;
                            }

                            // A new form gets the base message (MesType "0") rather than a change
                            // message.
                            sendKLineBaseInfo(pic, marketType);
                            // The caller's reference now points at the replacement, because the
                            // closed form can no longer be used.
                            CurrentSelectedControl = pic;
                            pic.Show();
                            if (needFront)
                            {
                                pic.BringToFront();
                                pic.Focus();
                            }
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                logException(ex);
                return false;
            }
        }

        /// <summary>
        /// 显示Tick界面
        /// </summary>
        public static bool changeTick(ref Control CurrentSelectedControl, string marketType, MainWindow e, bool needFront)
        {
            // Switches the selected area to a tick chart. A non-tick Form is closed and replaced
            // by a new MarketPicForm in the same parent, while an existing tick form only receives
            // a change message. Returns false for null or disposed controls, non-Form controls and
            // errors.
            try
            {
                if (CurrentSelectedControl != null && !CurrentSelectedControl.IsDisposed)
                {

                    if (!(CurrentSelectedControl is MarketPicForm) && CurrentSelectedControl is Form)
                    {
                        Control p = CurrentSelectedControl.Parent;

                        ((Form)CurrentSelectedControl).Close();


                        MarketPicForm pic = new MarketPicForm();
                        pic.fInfoEvent += new InfoEventHandler.FormInfoEventHandler(e.Fr_fInfoEvent);
                        setMarketTickFormProperty(ref pic, p, e);
                        p.Controls.Add(pic);
                        // The new tick form receives the shared contract as its base descriptor,
                        // so the shared fields must already hold the wanted contract.
                        sendTickBaseInfo(pic, marketType);
                        CurrentSelectedControl = pic;
                        pic.Show();

                        if (needFront)
                        {
                            pic.BringToFront();
                            pic.Focus();
                        }
                        return true;
                    }
                    else
                    {
                        // An existing tick form already on the shared contract returns false
                        // without any message, whatever marketType is. For a different contract it
                        // is sent the change, and it is brought to front when needFront is true.
                        if (CurrentSelectedControl is MarketPicForm)
                        {
                            //修改类型
                            if (((MarketPicForm)CurrentSelectedControl).getKLineInfo().exChangeNo.Equals(gExChangeNo)
                                && ((MarketPicForm)CurrentSelectedControl).getKLineInfo().commodityNo.Equals(gCommodityNo)
                                && ((MarketPicForm)CurrentSelectedControl).getKLineInfo().contactNo.Equals(gContractNo))
                            {
                                return false;
                            }
                            sendChangeTick((MarketPicForm)CurrentSelectedControl, marketType);
                            if (needFront)
                            {
                                CurrentSelectedControl.BringToFront();
                                CurrentSelectedControl.Focus();
                            }
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return false;
        }

        /// <summary>
        /// 显示Time界面
        /// </summary>
        public static bool changeTime(ref Control CurrentSelectedControl, string marketType, MainWindow e, int displayDays, bool needFront)
        {
            // Switches the selected area to a minute chart showing displayDays. A non-minute Form
            // is replaced by a new MarketPicMinute. An existing minute form is updated only when
            // its day count or contract differs. Returns false for null or disposed controls,
            // non-Form controls, an unchanged state and errors.
            try
            {
                if (CurrentSelectedControl != null && !CurrentSelectedControl.IsDisposed)
                {
                    if (!(CurrentSelectedControl is MarketPicMinute) && CurrentSelectedControl is Form)
                    {
                        Control p = CurrentSelectedControl.Parent;

                        ((Form)CurrentSelectedControl).Close();

                        MarketPicMinute pic = new MarketPicMinute();
                        // DisPlayDays is set before the base message is sent, so the form already
                        // holds its day count when its first descriptor arrives.
                        pic.DisPlayDays = displayDays;
                        pic.fInfoEvent += new InfoEventHandler.FormInfoEventHandler(e.Fr_fInfoEvent);
                        setMarketTimeFormProperty(ref pic, p, e);
                        p.Controls.Add(pic);

                        // New minute forms always start with type MIN01; the marketType argument
                        // is used only when an existing minute form is changed.
                        sendTimeBaseInfo(pic, MarketConst.MIN01);
                        CurrentSelectedControl = pic;
                        pic.Show();
                        if (needFront)
                        {
                            pic.BringToFront();
                            pic.Focus();
                        }
                        return true;
                    }
                    else
                    {
                        if (CurrentSelectedControl is MarketPicMinute)
                        {
                            // No-op case: same day count and same shared contract. Example: a form
                            // showing 1 day asked for 1 day on the same contract returns false;
                            // asked for 3 days, its DisPlayDays becomes 3 and the change message
                            // is sent.
                            if (((MarketPicMinute)CurrentSelectedControl).DisPlayDays == displayDays
                                && ((MarketPicMinute)CurrentSelectedControl).getKLineInfo().exChangeNo.Equals(gExChangeNo)
                                && ((MarketPicMinute)CurrentSelectedControl).getKLineInfo().commodityNo.Equals(gCommodityNo)
                                && ((MarketPicMinute)CurrentSelectedControl).getKLineInfo().contactNo.Equals(gContractNo))
                            {
                                return false;
                            }
                            ((MarketPicMinute)CurrentSelectedControl).DisPlayDays = displayDays;
                            sendChangeTime((MarketPicMinute)CurrentSelectedControl, marketType);
                            if (needFront)
                            {
                                CurrentSelectedControl.BringToFront();
                                CurrentSelectedControl.Focus();
                            }
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return false;
        }

        #endregion


        #region 设置K线、Tick、Time界面的属性

        /// <summary>
        /// Embeds a K-line form as a child of p. Every existing child of p is hidden first, before
        /// pic joins the collection, so pic itself stays visible. TopLevel must be false before a
        /// Form can be added as a child control, otherwise WinForms throws ArgumentException. Dock
        /// Fill makes the form occupy the whole parent.
        /// </summary>
        public static void setMarketKlineFormProperty(ref MarketPicKlineForm pic, Control p, MainWindow mainForm)
        {
            try
            {
                for (int i = 0; i < p.Controls.Count; i++)
                {
                    p.Controls[i].Visible = false;
                }
                pic.TopLevel = false;
                pic.FormBorderStyle = FormBorderStyle.None;
                pic.Parent = p;
                p.Controls.Add(pic);
                pic.Dock = DockStyle.Fill;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Same embedding steps as setMarketKlineFormProperty, for a tick form: hide the siblings,
        /// make it a borderless child, then dock it to fill p.
        /// </summary>
        public static void setMarketTickFormProperty(ref MarketPicForm pic, Control p, MainWindow mainForm)
        {
            try
            {
                for (int i = 0; i < p.Controls.Count; i++)
                {
                    p.Controls[i].Visible = false;
                }
                pic.TopLevel = false;
                pic.FormBorderStyle = FormBorderStyle.None;
                pic.Parent = p;
                p.Controls.Add(pic);
                pic.Dock = DockStyle.Fill;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Same embedding steps as setMarketKlineFormProperty, for a minute form: hide the
        /// siblings, make it a borderless child, then dock it to fill p.
        /// </summary>
        public static void setMarketTimeFormProperty(ref MarketPicMinute pic, Control p, MainWindow mainform)
        {
            try
            {
                for (int i = 0; i < p.Controls.Count; i++)
                {
                    p.Controls[i].Visible = false;
                }
                pic.TopLevel = false;
                pic.FormBorderStyle = FormBorderStyle.None;
                pic.Parent = p;
                p.Controls.Add(pic);
                pic.Dock = DockStyle.Fill;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #endregion


        /// <summary>
        /// 设置当前全局变量
        /// </summary>
        public static void setContract(string exChangeNo, string commidityNo, string contractNo)
        {
            // Sets the shared contract that later no-StockInfo builders copy. The values are
            // stored exactly as given, so null or empty strings are accepted here and reach the
            // forms in later descriptors.
            try
            {
                gExChangeNo = exChangeNo;
                gCommodityNo = commidityNo;
                gContractNo = contractNo;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #region Socket发送的数据方法
        /// <summary>
        /// Delivers a data list (MesType "5") to one chart, but only when messageID equals that
        /// form's getMessageId() as a string; otherwise the form receives nothing. For a K-line
        /// form, a match on getAttachMessageId() instead delivers the same list as MesType "19",
        /// which is the only thing separating attached data from main data in the message. A
        /// disposed form is skipped, and a null form throws inside the try and is logged.
        /// </summary>
        public static void sendMessageMarketData(List<string> zdMsgDetail, string messageID, System.Windows.Forms.Form dicForm)
        {
            try
            {
                InfoClass info = new InfoClass();
                info.MesType = "5";
                info.ob = zdMsgDetail;
                if (dicForm.IsDisposed)
                    return;
                if (dicForm is MarketPicKlineForm)
                {
                    if (messageID.Equals(((MarketPicKlineForm)dicForm).getMessageId().ToString()))
                    {
                        ((MarketPicKlineForm)dicForm).SetInInfo(info);

                    }
                    else if (messageID.Equals(((MarketPicKlineForm)dicForm).getAttachMessageId().ToString()))
                    {
                        info.MesType = "19";
                        ((MarketPicKlineForm)dicForm).SetInInfo(info);

                    }
                }
                else if (dicForm is MarketPicForm)
                {
                    if (messageID.Equals(((MarketPicForm)dicForm).getMessageId().ToString()))
                        ((MarketPicForm)dicForm).SetInInfo(info);

                }
                else if (dicForm is MarketPicMinute)
                {
                    if (messageID.Equals(((MarketPicMinute)dicForm).getMessageId().ToString()))
                        ((MarketPicMinute)dicForm).SetInInfo(info);

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// Same message-id gate as sendMessageMarketData, with MesType "6" and a single string
        /// payload. There is no attached-id path here, so a K-line form receives it only for its
        /// main message id.
        /// </summary>
        public static void sendMessageYesCloseData(string zdMsgDetail, string messageID, System.Windows.Forms.Form dicForm)
        {
            try
            {
                InfoClass info = new InfoClass();
                info.MesType = "6";
                info.ob = zdMsgDetail;
                if (dicForm.IsDisposed)
                    return;
                if (dicForm is MarketPicKlineForm)
                {
                    if (messageID.Equals(((MarketPicKlineForm)dicForm).getMessageId().ToString()))
                        ((MarketPicKlineForm)dicForm).SetInInfo(info);

                }
                else if (dicForm is MarketPicForm)
                {
                    if (messageID.Equals(((MarketPicForm)dicForm).getMessageId().ToString()))
                        ((MarketPicForm)dicForm).SetInInfo(info);

                }
                else if (dicForm is MarketPicMinute)
                {
                    if (messageID.Equals(((MarketPicMinute)dicForm).getMessageId().ToString()))
                        ((MarketPicMinute)dicForm).SetInInfo(info);

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 将数据转换成我们的信息格式
        /// </summary>
        /// <param name="value">byTe值</param>
        public static ZDMessage ConvertNetInfoToZdMsgInfo(string value)
        {
            // Parses a received string into a ZDMessage by calling MyReadString on the whole
            // input. A null input returns null, and a parse error is caught and also returns null,
            // so callers cannot tell the two cases apart.
            try
            {
                ZDMessage zdMessage = null;
                if (value == null) return null;
                string[] values = value.Split(new char[] { '@' });
                zdMessage = new ZDMessage();
                zdMessage.MyReadString(value);
                return zdMessage;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }

        }

        public static MarketInfo ConvertNetInfoToMarketInfo(string value)
        {
            try
            {
                MarketInfo marketInfo = null;
                if (value == null) return null;
                string[] values = value.Split(new char[] { '@' });
                if (values[0].Trim() == "" || values[1].Trim() == "")
                    return null;
                marketInfo = new MarketInfo();
                marketInfo.MyReadString(value);
                return marketInfo;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// Trims a history request to the first three comma-separated fields of msgDetail and sends
        /// it as SENDMSG over the main window's message socket. Example: "a,b,c,d" becomes "a,b,c".
        /// The ZDMessage inside info is modified in place. A detail with fewer than three fields
        /// throws before anything is sent.
        /// </summary>
        public static void sendMessageForHistoryData(ActivityLibraryComFunction.InfoClass info, MainWindow maiform)
        {
            try
            {
                ZDMessage zdMessage = (ZDMessage)info.ob;
                string[] msgTks = zdMessage.msgDetail.Split(new char[] { ',' });
                NetInfo ns = new NetInfo();
                ns.code = CommandCode.SENDMSG;
                zdMessage.msgDetail = msgTks[0] + "," + msgTks[1] + "," + msgTks[2];
                ns.infoT = zdMessage.MyToString();
                maiform.messageTelnoRioClientSocket.SendInfo(ns);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 各种方法
        public static bool gotoKline(MainWindow form, string tabPageName, string parentControl)
        {
            try
            {
                bool doSomething = false;

                Control ctlTemp = null;
                return doSomething;
            }
            catch (Exception ex)
            {
                logException(ex);
                return false;
            }
        }

        /// <summary>
        /// 主菜单传参
        /// </summary>
        /// <param name="content"></param>
        public static void setKlineInfoFromFile(string[] content, int isMain = 0)
        {
            // Loads the shared contract and type from a string array, taking indices 3 to 6 when
            // isMain is 0 and 6 to 9 otherwise, each through Function.myGetValue. These indices
            // line up with the comma-separated lines SaveToFile writes (Type, Name, Parent, then
            // ExchangeNo at 3). They also line up with SaveMainToFile lines (Type, Name, Top,
            // Left, Width, Height, then ExchangeNo at 6). A short array throws partway through,
            // leaving the fields assigned before the failing index already changed.
            try
            {
                if (isMain == 0)
                {
                    gExChangeNo = Function.myGetValue(content[3]);
                    gCommodityNo = Function.myGetValue(content[4]);
                    gContractNo = Function.myGetValue(content[5]);
                    marketType = Function.myGetValue(content[6]);
                }
                else
                {
                    gExChangeNo = Function.myGetValue(content[6]);
                    gCommodityNo = Function.myGetValue(content[7]);
                    gContractNo = Function.myGetValue(content[8]);
                    marketType = Function.myGetValue(content[9]);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Writes the current layout, one line per saved control, as comma-separated key=value
        /// pairs. When no layout name is set, the fileName argument is replaced by
        /// SetData\default.txt and that name becomes the current layout. If GetSaveControlFromMain
        /// finds nothing or fails and returns null, the method returns before opening the file and
        /// any existing file is left untouched. Otherwise FileMode.Create truncates the file.
        /// </summary>
        public static void SaveToFile(string fileName, Form mainWindows)
        {
            try
            {
                if (string.IsNullOrEmpty(ClassLibraryGlobalValue.GlobalValue.currentLayout))
                {
                    fileName = Function.getCurrentDir() + "\\SetData\\default.txt";
                    ClassLibraryGlobalValue.GlobalValue.currentLayout = "default.txt";
                }
                List<Control> lsCld = GetSaveControlFromMain(mainWindows.Controls);

                if (lsCld == null || lsCld.Count == 0)
                {
                    return;
                }

                Stream fsWrite = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                using (StreamWriter swWrite = new StreamWriter(fsWrite, Encoding.Default))
                {
                    string childStr = "";
                    foreach (Control child in lsCld)
                    {
                        if (child.IsDisposed)
                        {
                            continue;
                        }
                        childStr = "";
                        if (child is TabPage)
                        {
                            // TabPage line, for example:
                            // Type=TabPage,Name=t1,Parent=tc,Dock=Fill,Left=0,Top=0,Width=800,Height=600,BackColor=Red.
                            // Every DockStyle value has its own branch, so a Dock field is written
                            // for every tab page. BackColor is written as Red, Coral or one fixed
                            // token for any other colour.
                            childStr = "Type=TabPage";

                            TabPage tempForm = (TabPage)child;
                            childStr += ",Name=" + tempForm.Name;
                            childStr += ",Parent=" + tempForm.Parent.Name;
                            if (tempForm.Dock == DockStyle.Bottom)
                                childStr += ",Dock=Bottom";
                            else if (tempForm.Dock == DockStyle.Fill)
                                childStr += ",Dock=Fill";
                            else if (tempForm.Dock == DockStyle.Left)
                                childStr += ",Dock=Left";
                            else if (tempForm.Dock == DockStyle.None)
                                childStr += ",Dock=None";
                            else if (tempForm.Dock == DockStyle.Right)
                                childStr += ",Dock=Right";
                            else if (tempForm.Dock == DockStyle.Top)
                                childStr += ",Dock=Top";
                            childStr += ",Left=" + tempForm.Left.ToString();
                            childStr += ",Top=" + tempForm.Top.ToString();
                            childStr += ",Width=" + tempForm.Width.ToString();
                            childStr += ",Height=" + tempForm.Height.ToString();
                            if (tempForm.BackColor == System.Drawing.Color.Red)
                                childStr += ",BackColor=Red";
                            else if (tempForm.BackColor == System.Drawing.Color.Coral)
                                childStr += ",BackColor=Coral";
                            else
                                childStr += ",BackColor=wewe";

                            swWrite.Write(childStr);
                            swWrite.Write("\r\n");
                        }
                        else if (child is SplitContainer)
                        {
                            // SplitContainer line: name, parent, SplitterDistance and Orientation.
                            // A parent with an empty Name is identified by its Tag text instead.
                            // Such a parent therefore needs a Tag, otherwise the ToString call
                            // throws and the save stops after the lines already written.
                            childStr = "Type=SplitContainer";

                            SplitContainer tempForm = (SplitContainer)child;
                            childStr += ",Name=" + tempForm.Name;
                            if (tempForm.Parent.Name != "")
                            {
                                childStr += ",Parent=" + tempForm.Parent.Name;
                            }
                            else
                            {
                                childStr += ",Parent=" + tempForm.Parent.Tag.ToString();
                            }
                            childStr += ",SplitterDistance=" + tempForm.SplitterDistance.ToString();
                            if (tempForm.Orientation == Orientation.Horizontal)
                            {
                                childStr += ",Orientation=Horizontal";
                            }
                            else
                            {
                                childStr += ",Orientation=Vertical";
                            }
                            swWrite.Write(childStr);
                            swWrite.Write("\r\n");
                        }
                        else if (child is Form)
                        {
                            // A hidden form is written only when it is the first control in its
                            // parent's Controls; visible forms are written in every case.
                            if (!(child as Form).Visible && child!=child.Parent.Controls[0])
                            {
                                continue;
                            }
                            childStr = "Type=" + child.GetType().Name;

                            Form tempForm = (Form)child;
                            childStr += ",Name=" + tempForm.Name;
                            if (tempForm.Parent.Name!="")
                            {
                                childStr += ",Parent=" + tempForm.Parent.Name;
                            }
                            else
                            {
                                childStr += ",Parent=" + tempForm.Parent.Tag.ToString();
                            }
                            // K-line lines add descriptor and display fields. Split on commas,
                            // these land at ExchangeNo 3, CommodityNo 4, ContactNo 5, KlineType 6,
                            // XYMain 7, MaVisable 8, Ma 9 and ViewCount 10. Those are the indices
                            // setKlineInfoFromFile and createKlineSetting read with their default
                            // arguments. Ma uses ';' between periods so the list stays one comma
                            // field, and Ma and ViewCount are written as fixed values rather than
                            // read from the form.
                            if (child is MarketPicKlineForm)
                            {
                                childStr += ",ExchangeNo=" + ((MarketPicKlineForm)child).getKLineInfo().exChangeNo;
                                childStr += ",CommodityNo=" + ((MarketPicKlineForm)child).getKLineInfo().commodityNo;
                                childStr += ",ContactNo=" + ((MarketPicKlineForm)child).getKLineInfo().contactNo;
                                childStr += ",KlineType=" + ((MarketPicKlineForm)child).getKLineInfo().klineType;
                                childStr += ",XYMain=" + ((MarketPicKlineForm)child).CoordinatesType;
                                if (((MarketPicKlineForm)child).DrawKlineMA == true)
                                {
                                    childStr += ",MaVisable=1";
                                }
                                else
                                {
                                    childStr += ",MaVisable=0";
                                }
                                childStr += ",Ma=5;10;20;40;60";
                                childStr += ",ViewCount=3";
                            }
                            else if (child is MarketPicForm)
                            {
                                // Tick and minute lines carry only the four descriptor fields, at
                                // the same indices 3 to 6 as K-line lines.
                                childStr += ",ExchangeNo=" + ((MarketPicForm)child).getKLineInfo().exChangeNo;
                                childStr += ",CommodityNo=" + ((MarketPicForm)child).getKLineInfo().commodityNo;
                                childStr += ",ContactNo=" + ((MarketPicForm)child).getKLineInfo().contactNo;
                                childStr += ",KlineType=" + ((MarketPicForm)child).getKLineInfo().klineType;
                            }
                            else if (child is MarketPicMinute)
                            {
                                childStr += ",ExchangeNo=" + ((MarketPicMinute)child).getKLineInfo().exChangeNo;
                                childStr += ",CommodityNo=" + ((MarketPicMinute)child).getKLineInfo().commodityNo;
                                childStr += ",ContactNo=" + ((MarketPicMinute)child).getKLineInfo().contactNo;
                                childStr += ",KlineType=" + ((MarketPicMinute)child).getKLineInfo().klineType;
                            }
                            swWrite.Write(childStr);
                            swWrite.Write("\r\n");
                        }
                    }
                    swWrite.Flush();
                    swWrite.Close();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Returns the name of the nearest TabPage at or above control by walking up through
        /// parents. Example: form → SplitterPanel → SplitContainer → TabPage "tab1" returns "tab1",
        /// and a control that is itself a TabPage returns its own name. Reaching a control with no
        /// parent before any TabPage returns "", and an exception returns null.
        /// </summary>
        public static string getFormTabParent(Control control)
        {
            try
            {
                if (control is TabPage)
                    return control.Name;
                if (control.Parent == null)
                    return "";
                string ret = control.Parent.Name;//首次父亲
                // When the direct parent is a TabPage, its name is the answer. Otherwise the
                // search restarts from the parent and the first-parent value is replaced by that
                // result.
                if (!(control.Parent is TabPage))
                {
                    ret = getFormTabParent(control.Parent);
                }

                return ret;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// 获取父亲
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public static string getFormParent(Control control)
        {
            // Returns only the direct parent's name, "" for a parentless control, or null on
            // error. Charts in the same split panel share this value, which getFormBeforeClose and
            // isGridFormNeedFront compare.
            try
            {
                if (control.Parent == null)
                    return "";
                string ret = control.Parent.Name;//首次父亲

                return ret;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// Looks for live chart forms in tab parentTab. It returns true as soon as one sits in that
        /// tab under a direct parent whose name differs from parentControl. Otherwise the last
        /// minute form found directly under parentControl in that tab is brought to front and
        /// focused, and false is returned. Containers are compared by name only, so two parents
        /// sharing a Name count as the same container.
        /// </summary>
        public static bool isGridFormNeedFront(string parentTab, string parentControl, Dictionary<string, Control> _PanelArr)
        {
            try
            {
                string temp = null;
                string paren = null;
                Control lastMinForm = null;
                foreach (Control c in _PanelArr.Values)
                {
                    if (c.IsDisposed)
                    {
                        continue;
                    }
                    if (c is MarketPicMinute || c is MarketPicKlineForm || c is MarketPicForm)
                    {
                        // If getFormTabParent or getFormParent returns null on error, the Equals
                        // call below throws, the loop ends in the catch and false is returned.
                        temp = getFormTabParent(c);
                        paren = getFormParent(c);
                        if (temp.Equals(parentTab) && !paren.Equals(parentControl))
                        {
                            return true;
                        }
                        else if (temp.Equals(parentTab) && paren.Equals(parentControl))
                        {
                            if (c is MarketPicMinute)
                            {
                                lastMinForm = c;
                            }
                        }
                    }
                }
                if (lastMinForm != null)
                {
                    lastMinForm.BringToFront();
                    lastMinForm.Focus();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return false;
        }

        /// <summary>
        /// Selects p and returns false only when p is a TabControl; in every other case, including
        /// errors, the method returns true.
        /// </summary>
        public static bool AddOrNotPrice(Control p, Dictionary<string, Control> _PanelArr)
        {
            try
            {
                if (p is System.Windows.Forms.TabControl)
                {
                    selectedControl = p;
                    return false;
                }
                foreach (Control c in _PanelArr.Values)
                {
                    if (c.IsDisposed)
                    {
                        continue;
                    }
                    if (c.Parent == p)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return true;
        }

        /// <summary>
        /// Returns false, meaning a minute chart is already there, when p is itself a minute form
        /// or when a registered minute form has p as its direct parent. In the second case that
        /// form becomes selectedControl and is brought to front and focused. Returns true when no
        /// such form is found or an error occurs.
        /// </summary>
        public static bool AddOrNotMinute(Control p, Dictionary<string, Control> _PanelArr)
        {
            try
            {
                if (p is MarketPicMinute)
                {
                    selectedControl = p;
                    return false;
                }
                foreach (Control c in _PanelArr.Values)
                {
                    if (c.IsDisposed)
                    {
                        continue;
                    }
                    if (c.Parent == p)
                    {
                        if (c is MarketPicMinute)
                        {
                            MarketPicMinute mp = (MarketPicMinute)c;
                            selectedControl = mp;
                            mp.BringToFront();
                            mp.Focus();
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return true;
        }

        /// <summary>
        /// Tick-form version of AddOrNotMinute. It returns false with the existing MarketPicForm
        /// selected and focused, and true when no tick form is p or a child of p.
        /// </summary>
        public static bool AddOrNotTick(Control p, Dictionary<string, Control> _PanelArr)
        {
            try
            {
                if (p is MarketPicForm)
                {
                    selectedControl = p;
                    return false;
                }
                foreach (Control c in _PanelArr.Values)
                {
                    if (c.IsDisposed)
                    {
                        continue;
                    }
                    if (c.Parent == p)
                    {
                        if (c is MarketPicForm)
                        {
                            MarketPicForm mp = (MarketPicForm)c;
                            selectedControl = mp;
                            mp.BringToFront();
                            mp.Focus();
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return true;
        }

        /// <summary>
        /// K-line version of AddOrNotMinute. When a K-line child of p is found, p itself is
        /// replaced through ref by that form, so the caller continues with the chart instead of its
        /// container.
        /// </summary>
        public static bool AddOrNotKLine(ref Control p, Dictionary<string, Control> _PanelArr)
        {
            try
            {
                if (p is MarketPicKlineForm)
                {
                    selectedControl = p;
                    return false;
                }
                foreach (Control c in _PanelArr.Values)
                {
                    if (c.IsDisposed)
                    {
                        continue;
                    }
                    if (c.Parent == p)
                    {
                        if (c is MarketPicKlineForm)
                        {
                            MarketPicKlineForm mkf = (MarketPicKlineForm)c;
                            selectedControl = mkf;
                            mkf.BringToFront();
                            mkf.Focus();
                            p = mkf;
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return true;
        }


        /// <summary>
        /// action
        /// </summary>
        public static void sendErrorToSub(Dictionary<string, Control> dicForm)
        {
            // Broadcasts MesType "8" with no payload to every live chart in dicForm. Each form is
            // sent its message inside its own try, so a failure in one form's SetInInfo does not
            // stop the rest. All receivers get the same InfoClass instance.
            try
            {
                InfoClass infoc = new InfoClass();
                infoc.MesType = "8";
                foreach (KeyValuePair<string, Control> ctrl in dicForm)
                {
                    if (ctrl.Value.IsDisposed)
                    {
                        continue;
                    }
                    try
                    {
                        if (ctrl.Value is MarketPicKlineForm)
                        {
                            ((MarketPicKlineForm)ctrl.Value).SetInInfo(infoc);
                        }
                        else if (ctrl.Value is MarketPicForm)
                        {
                            ((MarketPicForm)ctrl.Value).SetInInfo(infoc);
                        }
                        else if (ctrl.Value is MarketPicMinute)
                        {
                            ((MarketPicMinute)ctrl.Value).SetInInfo(infoc);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Sends MesType "9" to the selected chart only; a null, disposed or non-chart control
        /// receives nothing.
        /// </summary>
        public static void refreshData(Control CurrentSelectedControl)
        {
            try
            {
                InfoClass infoc = new InfoClass();
                infoc.MesType = "9";
                if (CurrentSelectedControl != null && !CurrentSelectedControl.IsDisposed)
                {
                    if (CurrentSelectedControl is MarketPicKlineForm)
                    {
                        ((MarketPicKlineForm)CurrentSelectedControl).SetInInfo(infoc);
                    }
                    else if (CurrentSelectedControl is MarketPicForm)
                    {
                        ((MarketPicForm)CurrentSelectedControl).SetInInfo(infoc);
                    }
                    else if (CurrentSelectedControl is MarketPicMinute)
                    {
                        ((MarketPicMinute)CurrentSelectedControl).SetInInfo(infoc);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #region K线类型相关
        /// <summary>
        /// Maps short period codes to MarketConst values: "M1" to MIN01, "M5" to MIN05, "H1" to
        /// MIN60, "D1" to DAY and "T" to TICK. Matching is case-sensitive, and any other value,
        /// including null, returns null.
        /// </summary>
        public static string changeKtype(string type)
        {
            try
            {
                string ret = null;
                if ("M1".Equals(type))
                {
                    ret = MarketConst.MIN01;

                }
                else if ("M5".Equals(type))
                {
                    ret = MarketConst.MIN05;

                }
                else if ("H1".Equals(type))
                {
                    ret = MarketConst.MIN60;

                }
                else if ("D1".Equals(type))
                {
                    ret = MarketConst.DAY;
                }
                else if ("T".Equals(type))
                {
                    ret = MarketConst.TICK;
                }
                return ret;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// Sets marketType from the Tag of a toolbar button or menu item, or from sender.ToString()
        /// for any other sender. A null Tag or a null sender throws and is logged, and marketType
        /// keeps its previous value.
        /// </summary>
        public static void setMarketTypeByClick(object sender)
        {
            try
            {
                if (sender is ToolStripButton)
                {
                    marketType = ((ToolStripButton)sender).Tag.ToString();
                }
                else if (sender is ToolStripMenuItem)
                {
                    marketType = ((ToolStripMenuItem)sender).Tag.ToString();
                }
                else
                {
                    marketType = sender.ToString();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Broadcasts MesType "10" to every live chart, using the same per-form try as
        /// sendErrorToSub so one failing form does not stop the others.
        /// </summary>
        public static void sendReconnectToSub(Dictionary<string, Control> dicForm)
        {
            try
            {
                InfoClass infoc = new InfoClass();
                infoc.MesType = "10";
                foreach (KeyValuePair<string, Control> ctrl in dicForm)
                {
                    if (ctrl.Value.IsDisposed)
                    {
                        continue;
                    }
                    try
                    {
                        if (ctrl.Value is MarketPicKlineForm)
                        {
                            ((MarketPicKlineForm)ctrl.Value).SetInInfo(infoc);
                        }
                        else if (ctrl.Value is MarketPicForm)
                        {
                            ((MarketPicForm)ctrl.Value).SetInInfo(infoc);
                        }
                        else if (ctrl.Value is MarketPicMinute)
                        {
                            ((MarketPicMinute)ctrl.Value).SetInInfo(infoc);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Highlights the selected chart. Every live chart whose Name equals the selected control's
        /// Name gets a red panel colour, and the other charts get SystemColors.Control. Because the
        /// match is by Name, two charts with the same name are both highlighted. With no selection
        /// currentName is "", so every named chart is reset.
        /// </summary>
        public static void setSelectedFormColor(Control CurrentSelectedControl, Dictionary<string, Control> dicForm)
        {
            try
            {
                string currentName = "";
                if (CurrentSelectedControl != null && !CurrentSelectedControl.IsDisposed)
                {
                    currentName = CurrentSelectedControl.Name;
                }

                foreach (KeyValuePair<string, Control> ctrl in dicForm)
                {
                    if (ctrl.Value.IsDisposed)
                    {
                        continue;
                    }

                    if ((ctrl.Value is MarketPicKlineForm || ctrl.Value is MarketPicForm || ctrl.Value is MarketPicMinute)
                        && currentName.Equals(ctrl.Value.Name))
                    {
                        if (ctrl.Value is MarketPicKlineForm)
                        {
                            ((MarketPicKlineForm)ctrl.Value).setPanColor(System.Drawing.Color.Red);
                        }
                        else if (ctrl.Value is MarketPicForm)
                        {
                            ((MarketPicForm)ctrl.Value).setPanColor(System.Drawing.Color.Red);
                        }
                        else if (ctrl.Value is MarketPicMinute)
                        {
                            ((MarketPicMinute)ctrl.Value).setPanColor(System.Drawing.Color.Red);
                        }
                    }
                    else if ((ctrl.Value is MarketPicKlineForm || ctrl.Value is MarketPicForm || ctrl.Value is MarketPicMinute)
                        && !currentName.Equals(ctrl.Value.Name))
                    {
                        if (ctrl.Value is MarketPicKlineForm)
                        {
                            ((MarketPicKlineForm)ctrl.Value).setPanColor(System.Drawing.SystemColors.Control);
                        }
                        else if (ctrl.Value is MarketPicForm)
                        {
                            ((MarketPicForm)ctrl.Value).setPanColor(System.Drawing.SystemColors.Control);
                        }
                        else if (ctrl.Value is MarketPicMinute)
                        {
                            ((MarketPicMinute)ctrl.Value).setPanColor(System.Drawing.SystemColors.Control);
                        }
                    }
                    else if (ctrl.Value is SplitterPanel)
                    {
                        // SplitterPanel entries get a border drawn directly on a Graphics from
                        // CreateGraphics, outside the panel's Paint event, so the panel's next
                        // repaint draws over it.
                        ControlPaint.DrawBorder(ctrl.Value.CreateGraphics(), ctrl.Value.ClientRectangle, SystemColors.Control, ButtonBorderStyle.Solid);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Sends a MARKET01 subscription request, built by generateMarketRequestString, over the
        /// given market socket with todayCanUse set to "+T". When the string is empty, including
        /// when building it failed early, nothing is sent.
        /// </summary>
        public static void sendMarketDataRequestMessage(TelnoRioClientSocket marketTelnoRioClientSocket, Dictionary<string, Control> _PanelArr, string tabPageName)
        {
            try
            {
                NetInfo ni = new NetInfo();
                ni.code = CommandCode.MARKET01;
                ni.infoT = generateMarketRequestString(_PanelArr, tabPageName);
                ni.todayCanUse = "+T";//+T
                if (!string.IsNullOrEmpty(ni.infoT))
                {
                    marketTelnoRioClientSocket.SendInfo(ni);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 生成请求字符串
        //exchangeid,contractID
        //exchangeid,contractID;exchangeid,contractID
        /// 
        /// </summary>
        /// <returns></returns>
        public static string generateMarketRequestString(Dictionary<string, Control> _PanelArr, string tabPageName)
        {
            // Builds the subscription list as entries of the form "exchange,commodity+contract"
            // joined by ';'. It takes each chart form first (only those under tabPageName when one
            // is given), then the shared contract, then the contracts of alarms not yet fired.
            // rets is declared outside the try, so an exception returns whatever was built up to
            // that point.
            string rets = "";
            try
            {
                foreach (KeyValuePair<string, Control> ctrl in _PanelArr)
                {
                    Control form = ctrl.Value;
                    string parentParent = "";
                    // The tab filter applies to Forms only; with an empty tabPageName every
                    // registered chart is included.
                    if (form is Form)
                    {
                        if (!string.IsNullOrEmpty(tabPageName))
                        {
                            parentParent = getFormTabParent(form);
                            if (!tabPageName.Equals(parentParent))
                            {
                                continue;
                            }
                        }
                    }
                    if (form is MarketPicKlineForm)
                    {
                        MarketPicKlineForm mkform = form as MarketPicKlineForm;
                        string temp = mkform.getKLineInfo().exChangeNo + "," + mkform.getKLineInfo().commodityNo + mkform.getKLineInfo().contactNo;
                        // Duplicates are found by matching whole entries.
                        if (!(";" + rets + ";").Contains(";" + temp + ";"))
                        {
                            // The first entry gets no leading ';', so the result looks like
                            // "X,CA3M;Y,AB1".
                            if (string.IsNullOrEmpty(rets))
                            {
                                rets += temp;
                            }
                            else
                            {
                                rets += ";" + temp;
                            }
                        }
                    }
                    else if (form is MarketPicForm)
                    {
                        MarketPicForm mkform = form as MarketPicForm;
                        string temp = mkform.getKLineInfo().exChangeNo + "," + mkform.getKLineInfo().commodityNo + mkform.getKLineInfo().contactNo;
                        if (!(";" + rets + ";").Contains(";" + temp + ";"))
                        {
                            if (string.IsNullOrEmpty(rets))
                            {
                                rets += temp;
                            }
                            else
                            {
                                rets += ";" + temp;
                            }
                        }
                    }
                    else if (form is MarketPicMinute)
                    {
                        MarketPicMinute mkform = form as MarketPicMinute;
                        string temp = mkform.getKLineInfo().exChangeNo + "," + mkform.getKLineInfo().commodityNo + mkform.getKLineInfo().contactNo;
                        if (!(";" + rets + ";").Contains(";" + temp + ";"))
                        {
                            if (string.IsNullOrEmpty(rets))
                            {
                                rets += temp;
                            }
                            else
                            {
                                rets += ";" + temp;
                            }
                        }
                    }
                }
                // The shared contract is added unless some entry already ends with "," +
                // commodity+contract, whatever that entry's exchange. Example: rets "X,CA3M"
                // becomes ";X,CA3M;", which contains ",CA3M;", so nothing is added. When both
                // shared parts are empty this step is skipped.
                if (!string.IsNullOrEmpty(gCommodityNo + gContractNo))
                {

                    if ((";" + rets + ";").IndexOf("," + gCommodityNo + gContractNo + ";") == -1)
                    {
                        if (!string.IsNullOrEmpty(rets))
                        {
                            rets += ";";
                        }
                        rets += gExChangeNo + "," + gCommodityNo + gContractNo;
                    }
                }
                //设置警报参数

                if (GlobalValue.gDicAlarm != null && GlobalValue.gDicAlarm.Count > 0)
                {
                    // For each alarm not yet fired, the first tab-separated field of every
                    // monitored entry is the contract code. That code is skipped when it appears
                    // anywhere in rets as a substring. Otherwise it is added with its exchange
                    // taken from GlobalValue.marketDataList, and codes missing from that list are
                    // not added.
                    foreach (KeyValuePair<string, AlarmInfo> ctrl in GlobalValue.gDicAlarm)
                    {
                        if (ctrl.Value.isAlarmed)
                        {
                            continue;
                        }
                        //设置警报参数
                        string[] alarmContracts = ctrl.Value.alarmContract;
                        if (alarmContracts != null && alarmContracts.Length > 0)
                        {
                            foreach (string str in alarmContracts)
                            {
                                string contractNo = str.Split(new char[] { '\t' })[0];
                                if (rets.IndexOf(contractNo) > -1)
                                    continue;
                                MarketInfoDisplay mi = GlobalValue.marketDataList.FirstOrDefault(p => p.backInfo.code.Equals(contractNo));
                                if (mi != null)
                                {
                                    if (!string.IsNullOrEmpty(rets))
                                    {
                                        rets += ";";
                                    }
                                    rets += mi.backInfo.exchangeNo + "," + mi.backInfo.code;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return rets;
        }



        /// <summary>
        /// 给子窗口发送器
        /// </summary>
        /// <param name="dicForm"></param>
        /// <param name="msgType"></param>
        /// <param name="msgContent"></param>
        public static void sendMessageToSubForm(Dictionary<string, Control> dicForm, string msgType, object msgContent)
        {
            // Broadcasts an arbitrary MesType and payload to every live chart in dicForm. A null
            // or empty dictionary returns immediately. Unlike sendErrorToSub there is no per-form
            // try, so one failing form ends the broadcast for the forms after it.
            try
            {
                InfoClass infoC = new InfoClass();
                infoC.MesType = msgType;
                infoC.ob = msgContent;
                if (dicForm == null || dicForm.Count == 0)
                {
                    return;
                }
                foreach (KeyValuePair<string, Control> ctrl in dicForm)
                {
                    if (ctrl.Value.IsDisposed)
                    {
                        continue;
                    }
                    if (ctrl.Value is MarketPicKlineForm)
                    {
                        ((MarketPicKlineForm)ctrl.Value).SetInInfo(infoC);
                    }
                    else if (ctrl.Value is MarketPicForm)
                    {
                        ((MarketPicForm)ctrl.Value).SetInInfo(infoC);
                    }
                    else if (ctrl.Value is MarketPicMinute)
                    {
                        ((MarketPicMinute)ctrl.Value).SetInInfo(infoC);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Opens the message-server session, sending a LOGIN NetInfo first and then SENDMSG
        /// requests wrapped in ZDMessage. Trade-time and DST information are requested only while
        /// their GlobalValue lists are null or empty, but the trade-day request is sent on every
        /// call. Each request puts its id in the third comma field of msgDetail (",," + id), the
        /// same field sendMessageForHistoryData keeps.
        /// </summary>
        public static void sendInfoToMessageServer(TelnoRioClientSocket frontTelnoRioClientSocket)
        {
            try
            {

                NetInfo ns = new NetInfo();
                ns.code = CommandCode.LOGIN;
                ns.accountNo = "hangqing";
                ns.todayCanUse = GlobalValue.messageReq;
                frontTelnoRioClientSocket.SendInfo(ns);

                //交易日时区
                ZDMessage zdMessage = new ZDMessage();
                if (GlobalValue.lstTradeTimeInfo == null || GlobalValue.lstTradeTimeInfo.Count == 0)
                {
                    zdMessage = new ZDMessage();
                    zdMessage.insertTime = "XX";
                    zdMessage.msgTitle = GlobalValue.messageReq;
                    zdMessage.msgDetail = ",," + MarketConst.TRADE_TIME_INFO;
                    zdMessage.msgID = MarketConst.TRADE_TIME_INFO;
                    zdMessage.msgType = "M";
                    ns = new NetInfo();
                    ns.code = CommandCode.SENDMSG;
                    ns.infoT = zdMessage.MyToString();
                    frontTelnoRioClientSocket.SendInfo(ns);
                }

                //夏令时
                if (GlobalValue.lstDstInfo == null || GlobalValue.lstDstInfo.Count == 0)
                {
                    zdMessage = new ZDMessage();
                    zdMessage.insertTime = "XX";
                    zdMessage.msgTitle = GlobalValue.messageReq;
                    zdMessage.msgDetail = ",," + MarketConst.DST_INFO;
                    zdMessage.msgID = MarketConst.DST_INFO;
                    zdMessage.msgType = "M";
                    ns = new NetInfo();
                    ns.code = CommandCode.SENDMSG;
                    ns.infoT = zdMessage.MyToString();
                    frontTelnoRioClientSocket.SendInfo(ns);
                }

                //交易日情况
                zdMessage = new ZDMessage();
                zdMessage.insertTime = "XX";
                zdMessage.msgTitle = GlobalValue.messageReq;
                zdMessage.msgDetail = ",," + MarketConst.TRADE_DAY;
                zdMessage.msgID = MarketConst.TRADE_DAY;
                zdMessage.msgType = "M";
                ns = new NetInfo();
                ns.code = CommandCode.SENDMSG;
                ns.infoT = zdMessage.MyToString();
                frontTelnoRioClientSocket.SendInfo(ns);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public static void sendInfoToMarketServer(TelnoRioClientSocket marketTelnoRioClientSocket)
        {
            try
            {
                // Requests the contract list (GETTCONTRACT with an empty body) only when
                // GlobalValue.marketDataList is null or empty, so a call with a loaded list sends
                // nothing.
                if (GlobalValue.marketDataList==null || GlobalValue.marketDataList.Count == 0)
                {
                    NetInfo ns = new NetInfo();
                    ns.code = CommandCode.GETTCONTRACT;
                    ns.infoT = "";
                    marketTelnoRioClientSocket.SendInfo(ns);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Starts UpdatePicture.exe with the whole Version string as its command-line arguments;
        /// the file name has no directory part.
        /// </summary>
        public static void UpdateToVersion(string Version)
        {
            try
            {
                Process pr = new Process();
                //启动外部应用程序
                pr.StartInfo.FileName = "UpdatePicture.exe";
                //传入参数
                pr.StartInfo.Arguments = Version;
                pr.Start();
                if (pr.HasExited)
                {
                    pr.Kill();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Replaces UpdatePicture.exe in the application directory with UpdatePicture.ne when that
        /// file exists, by deleting the old file and copying the new one; the .ne file is kept. One
        /// of three localized messages is then shown: success, nothing found, or failure on any
        /// exception.
        /// </summary>
        public static void UpdateToUpdateExe()
        {
            try
            {
                string newUpdatepath = Function.getCurrentDir() + "\\UpdatePicture.ne";
                if (File.Exists(newUpdatepath))
                {
                    string oldUpdatepath = Function.getCurrentDir() + "\\UpdatePicture.exe";
                    File.Delete(oldUpdatepath);
                    File.Copy(newUpdatepath, oldUpdatepath);
                    MessageBox.Show(Function.getStrValueFromResx(GlobalValue.currentLanguage,
                        "updateSuccessMessage", className), Function.getStrValueFromResx(GlobalValue.currentLanguage, "updateSuccessMessage2", className));
                }
                else
                {
                    MessageBox.Show(Function.getStrValueFromResx(GlobalValue.currentLanguage,
                        "updateSuccessMessage3", className), Function.getStrValueFromResx(GlobalValue.currentLanguage, "updateSuccessMessage2", className));
                }
            }
            catch
            {
                MessageBox.Show(Function.getStrValueFromResx(GlobalValue.currentLanguage,
                        "updateSuccessMessage4", className), Function.getStrValueFromResx(GlobalValue.currentLanguage, "updateSuccessMessage2", className));
            }
        }

        /// <summary>
        /// 处理是否升级的
        /// </summary>
        public static void UpdateVersionDetail()
        {
            // Refreshes Help\Description.txt from the FTP server whose address and credentials are
            // read from config\SetInfo.ini. Before the download, an existing Description.txt is
            // copied to Description.log if no .log exists yet. Afterwards the backup is deleted if
            // Description.txt exists; otherwise Description.txt is restored from the backup. All
            // paths are built from the current working directory, not the executable's folder.
            try
            {
                string msg = "";
                string path = Directory.GetCurrentDirectory();
                string setIniPath = path + "\\config\\SetInfo.ini";
                FTPClass myftp = new FTPClass(Function.readValueFromIni(setIniPath, "FTPServer", "IP"),
                      Function.readValueFromIni(setIniPath, "FTPServer", "User"), Function.readValueFromIni(setIniPath, "FTPServer", "PassWrd"));
                string remoteFile = "UpdatePictureClient/Description.txt";
                string localPath = path + "\\Help";
                string localDesFile = path + "\\Help\\Description.txt";
                string localLogDesFile = path + "\\Help\\Description.log";
                //最新的文件还没下载下来
                if (!File.Exists(localLogDesFile))
                {
                    if (File.Exists(localDesFile))
                    {
                        File.Copy(localDesFile, localLogDesFile);
                    }
                }
                myftp.Download(localPath, remoteFile, out msg);
                //下载文件后假设成功需要转移文件
                if (File.Exists(localDesFile))
                {
                    File.Delete(localLogDesFile);
                }
                else
                {
                    // If neither file exists at this point, this Copy throws and the exception is
                    // logged.
                    File.Copy(localLogDesFile, localDesFile);
                    File.Delete(localLogDesFile);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public static CommonClassLib.MarketInfoDisplay getCurrentGridSelectedData(Dictionary<string, Control> dicForm, string currentName)
        {
            if (dicForm == null || dicForm.Count == 0)
                return null;
            foreach (var ctrl in dicForm)
            {
            }
            return null;

        }

        /// <summary>
        /// Makes the selected chart's descriptor the shared contract and type, then recolours all
        /// charts. For a control that is not one of the three chart types the shared fields stay as
        /// they were, but the recolouring still runs.
        /// </summary>
        public static void selectControlChange(Control CurrentSelectedControl, Dictionary<string, Control> dicForm)
        {
            try
            {
                if (CurrentSelectedControl is MarketPicForm)
                {
                    gExChangeNo = ((MarketPicForm)CurrentSelectedControl).getKLineInfo().exChangeNo;
                    gCommodityNo = ((MarketPicForm)CurrentSelectedControl).getKLineInfo().commodityNo;
                    gContractNo = ((MarketPicForm)CurrentSelectedControl).getKLineInfo().contactNo;
                    marketType = ((MarketPicForm)CurrentSelectedControl).getKLineInfo().klineType;
                }
                else if (CurrentSelectedControl is MarketPicKlineForm)
                {
                    gExChangeNo = ((MarketPicKlineForm)CurrentSelectedControl).getKLineInfo().exChangeNo;
                    gCommodityNo = ((MarketPicKlineForm)CurrentSelectedControl).getKLineInfo().commodityNo;
                    gContractNo = ((MarketPicKlineForm)CurrentSelectedControl).getKLineInfo().contactNo;
                    marketType = ((MarketPicKlineForm)CurrentSelectedControl).getKLineInfo().klineType;
                }
                else if (CurrentSelectedControl is MarketPicMinute)
                {
                    gExChangeNo = ((MarketPicMinute)CurrentSelectedControl).getKLineInfo().exChangeNo;
                    gCommodityNo = ((MarketPicMinute)CurrentSelectedControl).getKLineInfo().commodityNo;
                    gContractNo = ((MarketPicMinute)CurrentSelectedControl).getKLineInfo().contactNo;
                    marketType = ((MarketPicMinute)CurrentSelectedControl).getKLineInfo().klineType;
                }

                setSelectedFormColor(CurrentSelectedControl, dicForm);
            }
            catch(Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 是否升级
        /// </summary>
        public static bool confirNewVersion(out string newVersion)
        {
            // Checks for a newer version. After refreshing Description.txt, each line containing
            // '】' yields the text from its second character up to that bracket, and the last such
            // line wins: "【X】notes" gives "X". Returns true with a localized message when
            // GlobalValue.version contains "Error" or differs from that text. Returns false with
            // "" when they match or when anything throws, including a missing Description.txt.
            try
            {
                string version = "";
                UpdateVersionDetail();
                string path = Directory.GetCurrentDirectory();
                using (Stream fsDes = new FileStream(path + "\\Help\\Description.txt", FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader srDes = new StreamReader(fsDes, Encoding.GetEncoding("GB2312")))
                    {
                        // Lines are split on '\n' only, so each keeps a trailing '\r'. That
                        // character comes after the bracket and never reaches the extracted text.
                        string[] vs = srDes.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                        for (int i = 0; i < vs.Length; i++)
                        {
                            string str = vs[i];
                            int posEnd = str.IndexOf('】');
                            if (posEnd == -1)
                            {
                                continue;
                            }
                            version = str.Substring(1, posEnd - 1);
                        }
                    }
                }
                path = Directory.GetCurrentDirectory() + "\\config\\SetInfo.ini";
                string currentVersion = GlobalValue.version;

                if (currentVersion.IndexOf("Error") != -1)
                {
                    newVersion = Function.getStrValueFromResx(GlobalValue.currentLanguage, "newVersion", className);
                    return true;
                }
                if (version != currentVersion)
                {
                    newVersion = Function.getStrValueFromResx(GlobalValue.currentLanguage, "newVersion2", className, new string[] { currentVersion, version });
                    return true;
                }
                newVersion = "";
                return false;
            }
            catch (Exception ex)
            {
                logException(ex);
                newVersion = "";
                return false;
            }
        }

        /// <summary>
        /// Called with a form that is about to close. Every live chart in dicForm whose parent has
        /// the same name as the form's parent is brought to front, focused, selected and synced
        /// into the shared contract. When several charts match, the last one enumerated ends up as
        /// selectedControl. The closing form itself is not excluded, so it is processed too if it
        /// is in dicForm.
        /// </summary>
        public static void getFormBeforeClose(Form form, Dictionary<string, Control> dicForm)
        {
            try
            {
                string temp = getFormParent(form);
                if (!string.IsNullOrEmpty(temp))
                {
                    foreach (KeyValuePair<string, Control> ctrl in dicForm)
                    {
                        if (ctrl.Value.IsDisposed || ctrl.Value.Parent == null)
                        {
                            continue;
                        }
                        if (temp.Equals(ctrl.Value.Parent.Name))
                        {
                            if (ctrl.Value is MarketPicForm)
                            {
                                ctrl.Value.BringToFront();
                                ctrl.Value.Focus();
                                selectedControl = ctrl.Value;
                                selectControlChange(selectedControl, dicForm);
                            }
                            else if (ctrl.Value is MarketPicKlineForm)
                            {
                                ctrl.Value.BringToFront();
                                ctrl.Value.Focus();
                                selectedControl = ctrl.Value;
                                selectControlChange(selectedControl, dicForm);
                            }
                            else if (ctrl.Value is MarketPicMinute)
                            {
                                ctrl.Value.BringToFront();
                                ctrl.Value.Focus();
                                selectedControl = ctrl.Value;
                                selectControlChange(selectedControl, dicForm);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Broadcasts MesType "7" to every live chart. Unlike sendErrorToSub there is no per-form
        /// try, so one failing form ends the loop.
        /// </summary>
        public static void changeStyle(Dictionary<string, Control> dicForm)
        {
            try
            {
                InfoClass infoc = new InfoClass();
                infoc.MesType = "7";

                foreach (KeyValuePair<string, Control> ctrl in dicForm)
                {
                    if (ctrl.Value.IsDisposed)
                    {
                        continue;
                    }
                    if (ctrl.Value is MarketPicKlineForm)
                    {
                        ((MarketPicKlineForm)ctrl.Value).SetInInfo(infoc);
                    }
                    else if (ctrl.Value is MarketPicForm)
                    {
                        ((MarketPicForm)ctrl.Value).SetInInfo(infoc);
                    }
                    else if (ctrl.Value is MarketPicMinute)
                    {
                        ((MarketPicMinute)ctrl.Value).SetInInfo(infoc);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 向sender的父亲传消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="isParent">true为窗体本身</param>
        public static void checkedSelectedItem(object sender, bool isParent)
        {
            // Radio-style check marks. With isParent true, every menu item in sender's own
            // drop-down is unchecked. With isParent false, every sibling under sender's owner item
            // is unchecked and sender is then checked. An owner that is not a ToolStripMenuItem
            // fails the cast and the exception is logged.
            try
            {
                if (sender is ToolStripMenuItem)
                {

                    ToolStripItemCollection tm = null;
                    if (isParent)
                    {
                        tm = ((ToolStripMenuItem)sender).DropDownItems;
                    }
                    else
                    {
                        tm = ((ToolStripMenuItem)((ToolStripMenuItem)sender).OwnerItem).DropDownItems;
                    }
                    foreach (object ttm in tm)
                    {
                        if (ttm is ToolStripMenuItem)
                        {

                            ((ToolStripMenuItem)ttm).Checked = false;
                        }
                    }
                    if (!isParent)
                    {
                        ((ToolStripMenuItem)sender).Checked = true;
                    }

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// When the menu opens, checks the first item whose Tag matches the selected chart:
        /// MarketConst.TIME for a minute chart, TICK for a tick chart, or the K-line's klineType.
        /// The other items' Checked state is not touched.
        /// </summary>
        public static void toolStripMenuItem_analy_DropDownOpening(object sender)
        {
            try
            {
                ToolStripItemCollection tm;
                tm = ((ToolStripMenuItem)sender).DropDownItems;
                foreach (object ttm in tm)
                {
                    if (ttm is ToolStripMenuItem)
                    {
                        if (selectedControl is MarketPicMinute)
                        {
                            if (((ToolStripMenuItem)ttm).Tag is string &&
                                MarketConst.TIME.Equals(((ToolStripMenuItem)ttm).Tag.ToString()))
                            {
                                ((ToolStripMenuItem)ttm).Checked = true;
                                break;
                            }
                        }
                        else if (selectedControl is MarketPicForm)
                        {
                            if (((ToolStripMenuItem)ttm).Tag is string && MarketConst.TICK.Equals(((ToolStripMenuItem)ttm).Tag.ToString()))
                            {
                                ((ToolStripMenuItem)ttm).Checked = true;
                                break;
                            }
                        }
                        else if (selectedControl is MarketPicKlineForm)
                        {
                            string type = ((MarketPicKlineForm)selectedControl).getKLineInfo().klineType;
                            if ((((ToolStripMenuItem)ttm).Tag != null) && (type.Equals(((ToolStripMenuItem)ttm).Tag.ToString())))
                            {
                                ((ToolStripMenuItem)ttm).Checked = true;
                                break;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Checks the item whose Tag text equals the selected minute chart's DisPlayDays, so a
        /// chart showing 3 days checks the item tagged "3" or 3. Nothing happens when the selection
        /// is not a minute chart.
        /// </summary>
        public static void toolStripMenuMinuteHistory_DropDownOpening(object sender)
        {
            try
            {
                ToolStripItemCollection tm;
                tm = ((ToolStripMenuItem)sender).DropDownItems;
                foreach (object ttm in tm)
                {
                    if (ttm is ToolStripMenuItem)
                    {
                        if (selectedControl is MarketPicMinute)
                        {
                            string type = ((MarketPicMinute)selectedControl).DisPlayDays.ToString();
                            if ((((ToolStripMenuItem)ttm).Tag != null) && (type.Equals(((ToolStripMenuItem)ttm).Tag.ToString())))
                            {
                                ((ToolStripMenuItem)ttm).Checked = true;
                                break;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 删除以前的记录
        /// </summary>
        /// <param name="to"></param>
        /// <param name="logPath"></param>
        public static void delLog(string to, string logPath)
        {
            // Deletes log subfolders whose names sort at or before `to` under string.Compare.
            // readOption passes a yyyyMMdd cutoff, and for eight-digit names that order is day
            // order, so older folders and the cutoff day's own folder are removed with their
            // contents. Files directly in logPath are left alone. logPath ends in a separator, so
            // Path.GetDirectoryName returns the log folder itself for the existence check.
            try
            {
                if (Directory.Exists(Path.GetDirectoryName(logPath)))
                {
                    try
                    {
                        DirectoryInfo d = new DirectoryInfo(logPath);
                        FileSystemInfo[] fsinfos = d.GetFileSystemInfos();
                        foreach (FileSystemInfo fsinfo in fsinfos)
                        {
                            // Each deletion has its own try, so one folder that cannot be deleted
                            // does not stop the rest.
                            try
                            {
                                if (fsinfo is DirectoryInfo)
                                {     //判断是否文件夹
                                    if (string.Compare(fsinfo.Name, to) <= 0)
                                    {
                                        ((DirectoryInfo)fsinfo).Delete(true);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                logException(ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        //截取屏幕
        public static void CaptureScreen(Control form, ref Bitmap memoryImage)
        {
            // Copies the screen pixels covering form into a new Bitmap assigned through
            // memoryImage. The copy starts at the client-area origin given by PointToScreen(0, 0)
            // and spans the form's outer Size. A control that is not a Form fails the cast only
            // after memoryImage has already been replaced by the new, not yet copied bitmap.
            try
            {
                Graphics mygraphics = form.CreateGraphics();
                Size s = form.Size;
                memoryImage = new Bitmap(s.Width, s.Height, mygraphics);
                Graphics memoryGrahics = Graphics.FromImage(memoryImage);
                int gabyte =((Form) form).PointToScreen(new System.Drawing.Point(0, 0)).X;
                int gaxianType = ((Form)form).PointToScreen(new System.Drawing.Point(0, 0)).Y;
                memoryGrahics.CopyFromScreen(gabyte, gaxianType, 0, 0, s);
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }



        /// <summary>
        /// Checks the item whose Tag text equals the selected K-line chart's CoordinatesType; other
        /// selections leave the menu unchanged.
        /// </summary>
        public static void toolStripMenuMainXY_DropDownOpening(object sender)
        {
            try
            {
                ToolStripItemCollection tm;
                tm = ((ToolStripMenuItem)sender).DropDownItems;
                foreach (object ttm in tm)
                {
                    if (ttm is ToolStripMenuItem)
                    {
                        if (selectedControl is MarketPicKlineForm)
                        {
                            string type = ((MarketPicKlineForm)selectedControl).CoordinatesType.ToString();
                            if ((((ToolStripMenuItem)ttm).Tag != null) && (type.Equals(((ToolStripMenuItem)ttm).Tag.ToString())))
                            {
                                ((ToolStripMenuItem)ttm).Checked = true;
                                break;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Checks the item whose Tag text equals the selected K-line chart's DrawPicPart; other
        /// selections leave the menu unchanged.
        /// </summary>
        public static void toolStripMenuView_DropDownOpening(object sender)
        {
            try
            {
                ToolStripItemCollection tm;
                tm = ((ToolStripMenuItem)sender).DropDownItems;
                foreach (object ttm in tm)
                {
                    if (ttm is ToolStripMenuItem)
                    {
                        if (selectedControl is MarketPicKlineForm)
                        {
                            string type = ((MarketPicKlineForm)selectedControl).DrawPicPart.ToString();
                            if ((((ToolStripMenuItem)ttm).Tag != null) && (type.Equals(((ToolStripMenuItem)ttm).Tag.ToString())))
                            {
                                ((ToolStripMenuItem)ttm).Checked = true;
                                break;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #region 布局
        /// <summary>
        /// 主界面的信息
        /// </summary>
        /// <param name="ccc"></param>
        public static List<Control> GetSaveControlFromMain(Control.ControlCollection ccc)
        {
            // Collects the controls a layout saves: TabPages, SplitContainers and IfForm
            // instances, searched depth-first from the highest index down. A container is listed
            // before its descendants, and the search does not go inside an IfForm. A failure at
            // any level returns null, a parent receiving that null throws in AddRange, and so the
            // whole result becomes null.
            try
            {
                List<Control> ls = new List<Control>();
                for (int i = ccc.Count - 1; i >= 0; i--)
                {
                    Control child = ccc[i];
                    if (child is TabPage || child is SplitContainer || child is IfForm)
                    {
                        ls.Add(child);
                    }
                    if (child.HasChildren)
                    {
                        if (child is IfForm)
                        {
                            continue;
                        }
                        ls.AddRange(GetSaveControlFromMain(child.Controls));
                    }
                }
                return ls;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }


        #endregion

        /// <summary>
        /// Adds "code\tname" to GlobalValue.glstKeyWords for every loaded contract. The list is not
        /// cleared here, so a second call adds each entry again. The code-tab-name layout is the
        /// same one the alarm code splits on '\t' to get a contract code.
        /// </summary>
        public static void setlstKeyWords()
        {
            try
            {
                if (GlobalValue.marketDataList != null && GlobalValue.marketDataList.Count > 0)
                {
                    foreach (MarketInfoDisplay f in GlobalValue.marketDataList)
                    {
                        GlobalValue.glstKeyWords.Add(f.backInfo.code + "\t" + f.name);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

        /// <summary>
        /// Fills gaps in the user's INI from the default INI. For every section and key in
        /// configName, the value is copied into selfConfigName only when the user file's value is
        /// empty after Trim, so existing user settings are kept. The key name is the text before
        /// the first '=' of each entry Function.GetSection returns, and the value is re-read with
        /// IniReadValue, so values containing '=' are copied whole.
        /// </summary>
        public static void createSelfStyle(string configName, string selfConfigName)
        {
            try
            {
                if (File.Exists(configName))
                {
                    List<string> sections = Function.GetSectionNames(configName);

                    if (sections != null && sections.Count > 0)
                    {
                        foreach (string oneSection in sections)
                        {
                            List<string> keys = new List<string>();
                            keys = Function.GetSection(oneSection, configName);

                            if (keys != null && keys.Count > 0)
                            {
                                foreach (string oneKey in keys)
                                {
                                    if (!string.IsNullOrEmpty(oneKey))
                                    {

                                        string ret = CommonFunction.CommonFunction.IniReadValue(oneSection, oneKey.Split(new char[] { '=' })[0], selfConfigName).Trim();
                                        if (string.IsNullOrEmpty(ret))
                                        {
                                            string argStr = CommonFunction.CommonFunction.IniReadValue(oneSection, oneKey.Split(new char[] { '=' })[0], configName).Trim();
                                            CommonFunction.CommonFunction.IniWriteValue(oneSection, oneKey.Split(new char[] { '=' })[0], argStr, selfConfigName);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Same gap-filling as createSelfStyle, limited to the SELF_OPTION section.
        /// </summary>
        public static void createSetInfo(string configName, string selfConfigName)
        {
            try
            {
                if (File.Exists(configName))
                {
                    string section = "SELF_OPTION";
                    List<string> keys = new List<string>();
                    keys = Function.GetSection(section, configName);

                    if (keys != null && keys.Count > 0)
                    {
                        foreach (string oneKey in keys)
                        {
                            if (!string.IsNullOrEmpty(oneKey))
                            {
                                string ret = CommonFunction.CommonFunction.IniReadValue(section, oneKey.Split(new char[] { '=' })[0], selfConfigName).Trim();
                                if (string.IsNullOrEmpty(ret))
                                {
                                    string argStr = CommonFunction.CommonFunction.IniReadValue(section, oneKey.Split(new char[] { '=' })[0], configName).Trim();
                                    CommonFunction.CommonFunction.IniWriteValue(section, oneKey.Split(new char[] { '=' })[0], argStr, selfConfigName);
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Appends one contract to a comma-separated list file unless its code is already listed.
        /// Existing lines are read from the name ConfirmFileAndModify returns, and a line is a
        /// duplicate when its third field equals data.backInfo.code. The whole list is then
        /// rewritten to fileName. If ConfirmFileAndModify returns an empty name, no lines are read
        /// and the file is recreated holding only the new line.
        /// </summary>
        public static void saveSelectedContract(string fileName, CommonClassLib.MarketInfoDisplay data)
        {
            try
            {
                List<string> allContracts = new List<string>();
                string tmpFileName = CommonFunction.CommonFunction.ConfirmFileAndModify(fileName);
                if (!string.IsNullOrEmpty(tmpFileName))
                {
                    if (System.IO.File.Exists(tmpFileName))
                    {
                        using (Stream fsDes = new FileStream(tmpFileName, FileMode.Open, FileAccess.Read))
                        {
                            using (StreamReader srDes = new StreamReader(fsDes, Encoding.Default))
                            {

                                string[] vs = srDes.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                                for (int i = 0; i < vs.Length; i++)
                                {
                                    string str = vs[i];
                                    string[] data1 = str.Split(',');
                                    allContracts.Add(str);
                                }
                            }
                        }
                    }
                }
                if (allContracts != null && allContracts.Count > 0)
                {
                    if (!string.IsNullOrEmpty(allContracts.FirstOrDefault(p => p.Split(',').Length > 2 && data.backInfo.code.Equals(p.Split(',')[2]))))
                    {
                        return;
                    }
                }

                string content = "";
                // New line layout: exchangeNo, name, code, minPriceChange, productType,
                // productDot, oldClose, currencyNo, currencyName and two empty fields. The code
                // sits at index 2, the field the duplicate test reads, so a name containing a
                // comma would shift it.
                content += data.backInfo.exchangeNo + "," + data.name + "," + data.backInfo.code + "," +
                    data.backInfo.minPriceChange + "," + data.backInfo.productType + "," + data.backInfo.productDot+","+
                    data.oldClose+","+data.backInfo.currencyNo+","+data.currencyName+","+",";
                allContracts.Add(content);
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                using (Stream fsWrite = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fsWrite, Encoding.Default))
                    {
                        for (int i = 0; i < allContracts.Count; i++)
                        {
                            // Lines read by splitting on '\n' keep their '\r'. Stripping CR and LF
                            // here and ending every line with '\n' gives the rewritten file
                            // uniform line endings.
                            sw.Write(allContracts[i].Replace("\r\n", "").Replace("\r", "").Replace("\n", ""));
                            sw.Write("\n");
                        }
                        sw.Flush();
                        sw.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Reads K-line display settings from a string array by position. With child 0 it reads
        /// XYMain, MaVisable, Ma, ViewCount and ViewIndexs from indices 7 to 11, the SaveToFile
        /// layout; otherwise it reads indices 10 to 13, the SaveMainToFile layout. The length
        /// guards use the child-0 thresholds in both cases. With child set, an array of 8 to 13
        /// fields therefore throws at the first missing index and null is returned. ViewIndexs is
        /// read only for child 0, and neither save method writes that twelfth field.
        /// </summary>
        public static KLineSetting createKlineSetting(string[] data, int child = 0)
        {
            try
            {
                KLineSetting kLineSetting = new KLineSetting();
                //XYMain
                if (data.Length > 7)
                {
                    if (child == 0)
                    {
                        kLineSetting.xyMain = Function.myGetValue(data[7]);
                    }
                    else
                    {
                        kLineSetting.xyMain = Function.myGetValue(data[10]);
                    }
                }
                //MaVisable
                if (data.Length > 8)
                {
                    if (child == 0)
                    {
                        kLineSetting.isMaVisable = Function.myGetValue(data[8]);
                    }
                    else
                    {
                        kLineSetting.isMaVisable = Function.myGetValue(data[11]);

                    }
                }
                //Ma
                if (data.Length > 9)
                {
                    if (child == 0)
                    {
                        string[] temp = Function.myGetValue(data[9]).Split(new char[] { ';' });
                        if (temp != null && temp.Length > 0)
                        {
                            kLineSetting.ma = temp;
                        }
                    }
                    else
                    {
                        string[] temp = Function.myGetValue(data[12]).Split(new char[] { ';' });
                        if (temp != null && temp.Length > 0)
                        {
                            kLineSetting.ma = temp;
                        }
                    }
                }
                //ViewCount
                if (data.Length > 10)
                {
                    if (child == 0)
                    {
                        kLineSetting.viewsCount = Function.myGetValue(data[10]);
                    }
                    else
                    {
                        kLineSetting.viewsCount = Function.myGetValue(data[13]);
                    }
                }
                //ViewIndexs
                if (data.Length > 11)
                {
                    if (child == 0)
                    {
                        string[] temp = Function.myGetValue(data[11]).Split(new char[] { ';' });
                        if (temp != null && temp.Length > 0)
                        {
                            kLineSetting.viewIndex = temp;
                        }
                    }
                }
                return kLineSetting;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }
        /// <summary>
        /// Loads startup settings into GlobalValue in a fixed order. It sets defaults and the cache
        /// size from OPTION/CACHE_SIZE ("20" when blank), creates fresh collections, removes old
        /// log folders and reads the ANY_* spans. It then sets the trade day and time, reads the
        /// layout and alarm flags, loads alarm history and alarm settings, and finally the language
        /// and version. Each collection is replaced, so a second call discards what was loaded
        /// before. An exception stops the sequence where it occurs, and the later settings stay
        /// unread.
        /// </summary>
        public static void readOption(String configFilePath, string selfStyleFilePath, string selfconfigFilePath)
        {
            try
            {
                GlobalValue.gHidenPrice = MarketConst.SHOW_HPRICE;
                GlobalValue.synWindows = GlobalValue.SETTING_SYN_WINDOWS;

                GlobalValue.gCacheSize = "20";
                string argStr_cacheSize = CommonFunction.CommonFunction.IniReadValue("OPTION", "CACHE_SIZE", configFilePath).Trim();
                if (!Utils.isNull(argStr_cacheSize))
                {
                    GlobalValue.gCacheSize = argStr_cacheSize;
                }
                GlobalValue.lockCache = new object();
                GlobalValue.glstKeyWords = new List<string>();
                GlobalValue.gDIcSetting = new Dictionary<string, List<string[]>>();
                GlobalValue.selectedStyle = "hei";
                GlobalValue.gDIcMarketInfo = new ConcurrentDictionary<string, MarketInfo>();

                if (string.IsNullOrEmpty(GlobalValue.gCacheSize))
                {
                    GlobalValue.gCacheSize = "20";
                }
                string logDays = CommonFunction.CommonFunction.IniReadValue("SELF_OPTION", "LOG_DAYS", selfconfigFilePath).Trim();
                if (string.IsNullOrEmpty(logDays))
                {
                    logDays = "14";
                }
                string dt;
                DateTime dtNow = DateTime.Now;
                // The cutoff is today minus LOG_DAYS days, formatted yyyyMMdd; with the default
                // "14", delLog removes every log folder named for a day 14 or more days back.
                dtNow = dtNow.AddDays(Utils.PaseInt(logDays) * -1);
                dt = dtNow.ToString("yyyyMMdd");
                delLog(dt, System.Windows.Forms.Application.StartupPath + "\\Log\\");
                GlobalValue.anySecs = CommonFunction.CommonFunction.IniReadValue("SELF_OPTION", "ANY_SECONDS", selfconfigFilePath);
                GlobalValue.anyMins = CommonFunction.CommonFunction.IniReadValue("SELF_OPTION", "ANY_MINUTES", selfconfigFilePath);
                GlobalValue.anyDays = CommonFunction.CommonFunction.IniReadValue("SELF_OPTION", "ANY_DAYS", selfconfigFilePath);
                // The cache size is passed only as the dictionary's initial capacity; it does not
                // limit how many entries the dictionary can hold.
                GlobalValue.glstKLineData = new Dictionary<string, List<MarketDataForAly>>(Utils.PaseInt(GlobalValue.gCacheSize));
                int year = (DateTime.Now).Year;
                int month = (DateTime.Now).Month;
                int day = (DateTime.Now).Day;
                DateTime dtTemp = new DateTime(year, month, day);
                // The trade day is today's midnight plus the hour offset that
                // GlobalFunction.getTradeTimeFrom returns for the current time.
                GlobalValue.tradeDay = dtTemp.AddHours(GlobalFunction.getTradeTimeFrom(DateTime.Now));
                GlobalValue.gCurrentTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                //是否保存布局
                GlobalValue.autoSaveLayout = CommonFunction.CommonFunction.IniReadValue("SELF_OPTION", "AUTOSAVE_LAYOUT", selfconfigFilePath);
                // AUTOSAVE_LAYOUT and AUTO_ALARM default to "1" when missing. CURRENT_LAYOUT may
                // stay empty, which makes SaveToFile and SaveMainToFile fall back to default.txt.
                if (string.IsNullOrEmpty(GlobalValue.autoSaveLayout))
                {
                    GlobalValue.autoSaveLayout = "1";
                }

                GlobalValue.currentLayout = CommonFunction.CommonFunction.IniReadValue("SELF_OPTION", "CURRENT_LAYOUT", selfconfigFilePath);

                GlobalValue.autoAlarm = CommonFunction.CommonFunction.IniReadValue("SELF_OPTION", "AUTO_ALARM", selfconfigFilePath);

                if (string.IsNullOrEmpty(GlobalValue.autoAlarm))
                {
                    GlobalValue.autoAlarm = "1";
                }

                // doAlarm starts as a copy of the configured autoAlarm value.
                GlobalValue.doAlarm = GlobalValue.autoAlarm;

                //警报历史
                GlobalValue.alamHistory = new List<AlarmHistory>();
                if (File.Exists(GlobalValue.alarmHisFile))
                {
                    // TxtFileEncoding.GetEncoding picks the reading encoding and is given GB2312
                    // as its default; writeAlarmHistory writes this file as UTF-8.
                    Encoding encod = TxtFileEncoding.GetEncoding(GlobalValue.alarmHisFile, Encoding.GetEncoding("GB2312"));

                    Stream fs = new FileStream(GlobalValue.alarmHisFile, FileMode.Open, FileAccess.Read);
                    using (StreamReader sr = new StreamReader(fs, encod))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            if (string.IsNullOrEmpty(line.Trim()))
                                continue;
                            AlarmHistory ah = new AlarmHistory();
                            // History line: name, contract code, contract name, price, reason,
                            // time and an optional seventh field for the previous close, which is
                            // the order writeAlarmHistory writes. A non-blank line with fewer than
                            // six fields throws here and ends loading.
                            string[] temp = line.Split(new char[] { ',' });
                            ah.alarmName = temp[0];
                            ah.alarmContractNo = temp[1];
                            ah.alarmContractName = temp[2];
                            ah.alarmPrice = temp[3];
                            ah.alarmReason = temp[4];
                            ah.alarmTime = temp[5];
                            if (temp.Length > 6)
                            {
                                ah.alarmOldCLose = temp[6];
                            }

                            GlobalValue.alamHistory.Add(ah);
                        }
                    }
                }
                //警报信息
                GlobalValue.gDicAlarm = new Dictionary<string, AlarmInfo>();
                if (File.Exists(GlobalValue.alarmSettingFile))
                {
                    Encoding encod = TxtFileEncoding.GetEncoding(GlobalValue.alarmSettingFile, Encoding.GetEncoding("GB2312"));

                    Stream fs = new FileStream(GlobalValue.alarmSettingFile, FileMode.Open, FileAccess.Read);
                    using (StreamReader sr = new StreamReader(fs, encod))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            if (string.IsNullOrEmpty(line.Trim()))
                                continue;
                            AlarmInfo ah = new AlarmInfo();
                            // Settings line: 12 comma-separated fields in the order writeAlarmInfo
                            // writes, with the monitored contracts joined by ';' in the second
                            // field. Flags are true only for "1". A line with fewer fields throws,
                            // and a repeated alarm name makes Dictionary.Add throw; either one
                            // ends readOption at this point.
                            string[] temp = line.Split(new char[] { ',' });
                            ah.alarmName = temp[0];
                            ah.alarmContract = temp[1].Split(new char[] { ';' });
                            ah.alarmIncreasePrice = temp[2];
                            ah.alarmDropPrice = temp[3];
                            ah.alarmIncreaseRange = temp[4];
                            ah.alarmDropRange = temp[5];
                            if ("1".Equals(temp[6]))
                            {
                                ah.isAlarmVoice = true;
                            }
                            else
                            {
                                ah.isAlarmVoice = false;
                            }
                            ah.alarmVoicePath = temp[7];
                            if ("1".Equals(temp[8]))
                            {
                                ah.isAlarmMoveable = true;
                            }
                            else
                            {
                                ah.isAlarmMoveable = false;
                            }
                            ah.alarmTime = temp[9];
                            if ("1".Equals(temp[10]))
                            {
                                ah.isAlarmed = true;
                            }
                            else
                            {
                                ah.isAlarmed = false;
                            }
                            ah.alarmType = temp[11];
                            GlobalValue.gDicAlarm.Add(ah.alarmName, ah);
                        }
                    }
                }
                // An empty CURRENT_LANGUAGE falls back to Function.getLanguage(), and the result
                // is also copied into Function.currrentLanguage.
                GlobalValue.currentLanguage = CommonFunction.CommonFunction.IniReadValue("SELF_OPTION", "CURRENT_LANGUAGE", selfconfigFilePath);
                if (string.IsNullOrEmpty(GlobalValue.currentLanguage))
                {
                    GlobalValue.currentLanguage = Function.getLanguage();
                }
                Function.currrentLanguage = GlobalValue.currentLanguage;
                GlobalValue.version = Function.readValueFromIni(configFilePath, "Version", "IsUpdate");
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Rewrites the alarm settings file from GlobalValue.gDicAlarm in UTF-8, one line per alarm
        /// in the field order readOption parses. The old file is deleted first, so with no alarms
        /// no file remains. Alarm fields must not contain ',' and contract entries must not contain
        /// ';', or they split into extra fields on reload. Example line with empty voice path and
        /// time: n1,C1&lt;tab&gt;c1,100,90,2,-2,0,,0,,0,1.
        /// </summary>
        public static void writeAlarmInfo(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                if (GlobalValue.gDicAlarm != null && GlobalValue.gDicAlarm.Count > 0)
                {
                    Stream fsWrite = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                    using (StreamWriter sw = new StreamWriter(fsWrite, Encoding.UTF8))
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (KeyValuePair<string, AlarmInfo> ctrl in GlobalValue.gDicAlarm)
                        {
                            AlarmInfo ah = ctrl.Value;
                            //警报设置明
                            sb.Append(ah.alarmName);
                            sb.Append(",");

                            //警报监听合约
                            if (ah.alarmContract != null && ah.alarmContract.Length > 0)
                            {
                                for (int i = 0; i < ah.alarmContract.Length; i++)
                                {
                                    string temp = ah.alarmContract[i];
                                    sb.Append(temp);
                                    if (i != ah.alarmContract.Length - 1)
                                    {
                                        sb.Append(";");
                                    }
                                }
                            }
                            sb.Append(",");

                            //警报报价上涨
                            sb.Append(ah.alarmIncreasePrice);
                            //警报报价下跌
                            sb.Append(",");
                            sb.Append(ah.alarmDropPrice);
                            //警报涨幅
                            sb.Append(",");
                            sb.Append(ah.alarmIncreaseRange);
                            //警报跌幅
                            sb.Append(",");
                            sb.Append(ah.alarmDropRange);
                            //语音警报
                            sb.Append(",");
                            if (ah.isAlarmVoice)
                            {
                                sb.Append("1");
                            }
                            else
                            {
                                sb.Append("0");
                            }
                            //语音警报
                            sb.Append(",");
                            sb.Append(ah.alarmVoicePath);

                            //警报是否锁定
                            sb.Append(",");
                            if (ah.isAlarmMoveable)
                            {
                                sb.Append("1");
                            }
                            else
                            {
                                sb.Append("0");
                            }

                            //警报时间段还没用
                            sb.Append(",");
                            sb.Append(ah.alarmTime);

                            //是否警报过
                            sb.Append(",");
                            if (ah.isAlarmed)
                            {
                                sb.Append("1");
                            }
                            else
                            {
                                sb.Append("0");
                            }

                            //警报类型
                            sb.Append(",");
                            sb.Append(ah.alarmType);

                            sb.Append(System.Environment.NewLine);
                        }
                        sw.Write(sb);
                        sw.Flush();
                        sw.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Runs checkAlarm for every alarm not yet fired and returns the history entries it
        /// produces. An alarm that produces any entry is marked isAlarmed, so later calls skip it
        /// until the flag is cleared. A null mi makes checkAlarm test every monitored contract from
        /// the market cache. Returns null if anything throws.
        /// </summary>
        public static List<AlarmHistory> showAlarmMessage(MarketInfo mi)
        {
            try
            {
                List<AlarmHistory> retA = new List<AlarmHistory>();
                if (GlobalValue.gDicAlarm != null && GlobalValue.gDicAlarm.Count > 0)
                {
                    foreach (KeyValuePair<string, AlarmInfo> ctrl in GlobalValue.gDicAlarm)
                    {
                        AlarmInfo ah = ctrl.Value;
                        if (ah.isAlarmed)
                            continue;
                        List<AlarmHistory> als = checkAlarm(mi, ah);
                        if (als != null && als.Count > 0)
                        {
                            // AlarmInfo is a reference type, since its property is assigned
                            // through the indexer. This changes the stored alarm without modifying
                            // the dictionary itself, so the enumeration continues.
                            GlobalValue.gDicAlarm[ctrl.Key].isAlarmed = true;
                            retA.AddRange(als);
                        }
                    }
                }
                return retA;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }

        }

        /// <summary>
        /// Tests one alarm and returns one history entry per tested price that hits a rule, or null
        /// when mi is given but not monitored by this alarm. With mi, only mi is tested, once for
        /// each monitored entry whose code equals mi.code. Without mi, each monitored code is
        /// looked up with the gDIcMarketInfo indexer, and a code missing from the cache throws
        /// KeyNotFoundException so the method returns null.
        /// </summary>
        private static List<AlarmHistory> checkAlarm(MarketInfo mi, AlarmInfo al)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                List<MarketInfo> tempMIs = new List<MarketInfo>();
                List<AlarmHistory> alm = new List<AlarmHistory>();
                //警报选择的合约
                string[] alarmContracts = al.alarmContract;


                if (mi != null)
                {
                    //只处理一个
                    foreach (string oneContract in alarmContracts)
                    {
                        string tempNo = oneContract.Split(new char[] { '\t' })[0];
                        if (tempNo.Equals(mi.code))
                        {
                            tempMIs.Add(mi);
                        }
                    }
                    if (tempMIs == null || tempMIs.Count == 0)
                    {
                        return null;
                    }
                }
                else
                {
                    //处理所有的
                    //查找合约的最新价格
                    foreach (string str in alarmContracts)
                    {
                        string contractNo = str.Split(new char[] { '\t' })[0];
                        MarketInfo m = new MarketInfo();
                        m = GlobalValue.gDIcMarketInfo[contractNo];
                        if (m != null)
                        {
                            tempMIs.Add(m);
                        }
                    }
                }
                //逐个价格检查
                foreach (MarketInfo temp in tempMIs)
                {
                    // A threshold of zero disables its rule. Price rules are checked first and
                    // range rules second, and the first hit records its reason key and moves on,
                    // so each tested price yields at most one entry. Range thresholds are
                    // percentages and are divided by 100.
                    decimal alarmNewPrice = Function.getDecimal(temp.currPrice);
                    decimal alarmOldPirce = Function.getDecimal(temp.oldClose);
                    decimal decAlarmIncreasePrice = Function.getDecimal(al.alarmIncreasePrice);
                    decimal decAlarmDropPrice = Function.getDecimal(al.alarmDropPrice);
                    decimal alarmIncreaseRange = Function.getDecimal(al.alarmIncreaseRange) / (decimal)100.0;
                    decimal alarmDropRange = Function.getDecimal(al.alarmDropRange) / (decimal)100.0;

                    AlarmHistory ah = new AlarmHistory();
                    ah.alarmName = al.alarmName;
                    ah.alarmContractName = getAlarmContractName(al.alarmContract, temp.code);
                    ah.alarmContractNo = temp.code;
                    ah.alarmPrice = temp.currPrice;
                    ah.alarmOldCLose = temp.oldClose;
                    ah.alarmTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    //检查是否涨价
                    if (alarmNewPrice != (decimal)0.0)
                    {
                        // Example: alarmIncreasePrice "105" with a current price of 105 gives
                        // alarmReason1, and alarmDropPrice "90" with a price of 89.5 gives
                        // alarmReason2. A zero current price skips both the price and the range
                        // checks.
                        if (alarmNewPrice >= decAlarmIncreasePrice && decAlarmIncreasePrice != (decimal)0.0)
                        {
                            ah.alarmReason = "alarmReason1";
                            alm.Add(ah);
                            continue;
                        }
                        else if (alarmNewPrice <= decAlarmDropPrice && decAlarmDropPrice != (decimal)0.0)
                        {
                            ah.alarmReason = "alarmReason2";
                            alm.Add(ah);
                            continue;
                        }
                    }

                    //检查涨跌幅，当前用牌价计算
                    if (alarmOldPirce != (decimal)0.0 && alarmNewPrice != (decimal)0.0)
                    {
                        // Change relative to the previous close. Example: old close 100 and
                        // current 103 give 0.03, which reaches alarmIncreaseRange "2" (0.02) and
                        // records alarmReason3. With alarmDropRange "-2" (-0.02), a current price
                        // of 97 gives -0.03, which lies below it and records alarmReason4.
                        decimal realAlarmRange = (alarmNewPrice - alarmOldPirce) / alarmOldPirce;

                        if (alarmIncreaseRange != (decimal)0.0)
                        {
                            if (realAlarmRange >= alarmIncreaseRange)
                            {
                                ah.alarmReason = Function.getStrValueFromResx(GlobalValue.currentLanguage, "alarmReason3", className);

                                ah.alarmReason = "alarmReason3";
                                alm.Add(ah);
                                continue;
                            }
                        }

                        if (alarmDropRange != (decimal)0.0)
                        {
                            if (realAlarmRange <= alarmDropRange)
                            {
                                ah.alarmReason = Function.getStrValueFromResx(GlobalValue.currentLanguage, "alarmReason4", className);
                                ah.alarmReason = "alarmReason4";
                                alm.Add(ah);
                                continue;
                            }
                        }
                    }
                }
                return alm;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }


        /// <summary>
        /// Returns the full monitored entry (code, tab, name) whose code field equals code. Returns
        /// "" when none matches or when contractName is null or empty.
        /// </summary>
        private static string getAlarmContractName(string[] contractName, string code)
        {
            try
            {
                if (contractName != null && contractName.Length > 0)
                {
                    foreach (string temp in contractName)
                    {
                        string contractNo = temp.Split(new char[] { '\t' })[0];
                        if (code.Equals(contractNo))
                        {
                            return temp;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return "";
        }

        /// <summary>
        /// Rewrites the alarm history file from GlobalValue.alamHistory in UTF-8, seven comma
        /// fields per line, which is the layout readOption reads back. The old file is deleted
        /// first, so an empty history leaves no file.
        /// </summary>
        public static void writeAlarmHistory(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                if (GlobalValue.alamHistory != null && GlobalValue.alamHistory.Count > 0)
                {
                    Stream fsWrite = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                    using (StreamWriter sw = new StreamWriter(fsWrite, Encoding.UTF8))
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (AlarmHistory ah in GlobalValue.alamHistory)
                        {
                            //警报设置明
                            sb.Append(ah.alarmName);
                            sb.Append(",");

                            //合约代码
                            sb.Append(ah.alarmContractNo);
                            sb.Append(",");
                            //合约名称
                            sb.Append(ah.alarmContractName);
                            sb.Append(",");

                            //警报报价
                            sb.Append(ah.alarmPrice);
                            //警报原因
                            sb.Append(",");
                            sb.Append(ah.alarmReason);
                            sb.Append(",");
                            //警报时间

                            sb.Append(ah.alarmTime);
                            sb.Append(",");
                            //昨日收盘价
                            sb.Append(ah.alarmOldCLose);
                            sb.Append(System.Environment.NewLine);
                        }
                        sw.Write(sb);
                        sw.Flush();
                        sw.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 主界面的信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="dic"></param>
        public static void SaveMainToFile(string fileName, Dictionary<string, Control> dic)
        {
            // Writes every live Form in dic as one line; unlike SaveToFile, it records Top, Left,
            // Width and Height instead of a parent. Split on commas, ExchangeNo lands at index 6
            // and XYMain at 10, the positions setKlineInfoFromFile (isMain set) and
            // createKlineSetting (child set) read. With no layout name the file falls back to
            // SetData\default.txt. An empty or null dic returns before the file is opened.
            try
            {
                if (string.IsNullOrEmpty(ClassLibraryGlobalValue.GlobalValue.currentLayout))
                {
                    fileName = Function.getCurrentDir() + "\\SetData\\default.txt";
                    ClassLibraryGlobalValue.GlobalValue.currentLayout = "default.txt";
                }
                if (dic == null || dic.Count == 0)
                {
                    return;
                }

                Stream fsWrite = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                using (StreamWriter swWrite = new StreamWriter(fsWrite, Encoding.Default))
                {
                    string childStr = "";
                    // The keys are copied into a list first and each value is looked up by key, so
                    // the loop walks a snapshot of the key list.
                    List<string> keys = dic.Keys.ToList<string>();
                    for (int j = 0; j < keys.Count; j++)
                    {
                        string key = keys[j];
                        Control child = dic[key];
                        if (child.IsDisposed)
                        {
                            continue;
                        }
                        childStr = "";
                        if (child is Form)
                        {
                            childStr = "Type=" + child.GetType().Name;

                            Form tempForm = (Form)child;
                            childStr += ",Name=" + tempForm.Name;
                            childStr += ",Top=" + tempForm.Top.ToString();
                            childStr += ",Left=" + tempForm.Left.ToString();
                            childStr += ",Width=" + tempForm.Width.ToString();
                            childStr += ",Height=" + tempForm.Height.ToString();
                            if (child is MarketPicKlineForm)
                            {
                                childStr += ",ExchangeNo=" + ((MarketPicKlineForm)child).getKLineInfo().exChangeNo;
                                childStr += ",CommodityNo=" + ((MarketPicKlineForm)child).getKLineInfo().commodityNo;
                                childStr += ",ContactNo=" + ((MarketPicKlineForm)child).getKLineInfo().contactNo;
                                childStr += ",KlineType=" + ((MarketPicKlineForm)child).getKLineInfo().klineType;
                                childStr += ",XYMain=" + ((MarketPicKlineForm)child).CoordinatesType;
                                if (((MarketPicKlineForm)child).DrawKlineMA == true)
                                {
                                    childStr += ",MaVisable=1";
                                }
                                else
                                {
                                    childStr += ",MaVisable=0";
                                }
                                childStr += ",Ma=5;10;20;40;60";
                                childStr += ",ViewCount=3";
                            }
                            else if (child is MarketPicForm)
                            {
                                childStr += ",ExchangeNo=" + ((MarketPicForm)child).getKLineInfo().exChangeNo;
                                childStr += ",CommodityNo=" + ((MarketPicForm)child).getKLineInfo().commodityNo;
                                childStr += ",ContactNo=" + ((MarketPicForm)child).getKLineInfo().contactNo;
                                childStr += ",KlineType=" + ((MarketPicForm)child).getKLineInfo().klineType;
                            }
                            else if (child is MarketPicMinute)
                            {
                                childStr += ",ExchangeNo=" + ((MarketPicMinute)child).getKLineInfo().exChangeNo;
                                childStr += ",CommodityNo=" + ((MarketPicMinute)child).getKLineInfo().commodityNo;
                                childStr += ",ContactNo=" + ((MarketPicMinute)child).getKLineInfo().contactNo;
                                childStr += ",KlineType=" + ((MarketPicMinute)child).getKLineInfo().klineType;
                            }
                            swWrite.Write(childStr);
                            swWrite.Write("\r\n");
                        }
                    }
                    swWrite.Flush();
                    swWrite.Close();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Builds indicator menu items from a GB2312 definition file. A line starting with
        /// FileBegin opens a block, and keyed lines inside it set the item's text (DrawName plus
        /// Des), its parent menu (UpName) and its name (Name). A line starting with ParBegin closes
        /// the block and, when all three values are set, adds the item under its parent. If no menu
        /// has the parent's text, that parent is first created under ParentMenu as parent_N. An
        /// item whose text already exists is not added again.
        /// </summary>
        public static void AddMenuFromFile(MenuStrip MainMenuStrip, string filePath, string ParentMenu = "选择指标")
        {
            try
            {
                int isBegin = 0;
                string upMenuStr = "";
                string menuNameStr = "";
                string desStr = "";
                int parentInt = 0;
                using (Stream fs = new FileStream(filePath, FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("GB2312")))
                    {
                        string[] contents = sr.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < contents.Length; i++)
                        {
                            string str = contents[i];
                            // FileBegin and ParBegin must start the trimmed line, while the keyed
                            // lines below are detected anywhere in the line.
                            if (str.Trim().IndexOf("FileBegin") == 0)
                            {
                                isBegin = 1;
                            }
                            else if (str.Trim().IndexOf("ParBegin") == 0 && isBegin != 0)
                            {
                                if (!menuNameStr.Equals("") && !desStr.Equals("") && !upMenuStr.Equals(""))
                                {

                                    //转换父菜单
                                    bool foundParent = false;
                                    // FindSelfMenu compares menu texts with all spaces removed, so
                                    // "Alpha  Trend" matches an existing "AlphaTrend".
                                    foreach (ToolStripItem menu in MainMenuStrip.Items)
                                    {
                                        if (menu is ToolStripMenuItem)
                                        {
                                            foundParent = FindSelfMenu((ToolStripMenuItem)menu, upMenuStr);
                                            if (foundParent)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    if (!foundParent)
                                    {
                                        // parentInt gives each created parent a distinct name:
                                        // parent_1, parent_2 and so on. Its Name equals its Tag,
                                        // which is the mark DeleteSomeMenu uses to remove items
                                        // these loaders added.
                                        parentInt++;
                                        //寻找“选择指标”，然后加入这一个菜单
                                        foreach (ToolStripItem menu in MainMenuStrip.Items)
                                        {
                                            if (menu is ToolStripMenuItem)
                                            {
                                                bool foundChild = AddChildSelfMenu((ToolStripMenuItem)menu, "parent_" + parentInt.ToString(), upMenuStr, ParentMenu);

                                                if (foundChild)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    //判断是否已经有了子菜单
                                    foundParent = false;
                                    foreach (ToolStripItem menu in MainMenuStrip.Items)
                                    {
                                        if (menu is ToolStripMenuItem)
                                        {
                                            foundParent = FindSelfMenu((ToolStripMenuItem)menu, desStr);
                                            if (foundParent)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    if (foundParent == true)
                                    {
                                        // For an item that already exists, continue goes straight
                                        // to the next line, so the three fields are not cleared
                                        // and isBegin stays set.
                                        continue; ;
                                    }
                                    bool found = false;
                                    foreach (ToolStripItem menu in MainMenuStrip.Items)
                                    {
                                        if (menu is ToolStripMenuItem)
                                        {
                                            found = AddChildSelfMenu((ToolStripMenuItem)menu, menuNameStr, desStr, upMenuStr);
                                            if (found)
                                            {
                                                break;
                                            }
                                        }
                                    }



                                    upMenuStr = "";
                                    menuNameStr = "";
                                    desStr = "";
                                }
                                isBegin = 0;
                            }
                            else if (isBegin != 0)
                            {
                                // Key order matters: DrawName:= is tested before Des:= and
                                // UpName:= before Name:=, because "Name:=" is contained in both
                                // longer keys. Each value runs up to the first ';' and is ignored
                                // when there is none, and Substring assumes the key starts the
                                // trimmed line. Example block: DrawName:=Alpha; Des:=Trend;
                                // UpName:=Group; Name:=a1; after it, ParBegin adds item "Alpha
                                // Trend" named a1 under Group.
                                if (!(str.Trim().IndexOf("DrawName:=") == -1))
                                {
                                    string temp = str.Trim().Substring(10);
                                    int temppos = temp.IndexOf(";");
                                    if (!(temppos == -1))
                                    {
                                        temp = temp.Substring(0, temppos);
                                        desStr = temp;
                                    }
                                }
                                else if (!(str.Trim().IndexOf("Des:=") == -1))
                                {
                                    string temp = str.Trim().Substring(5);
                                    int temppos = temp.IndexOf(";");
                                    if (!(temppos == -1))
                                    {
                                        temp = temp.Substring(0, temppos);
                                        // Des is appended to the DrawName text after two spaces,
                                        // so Des must follow DrawName within a block; a later
                                        // DrawName line replaces the combined text.
                                        desStr = desStr + "  " + temp;
                                    }
                                }
                                else if (!(str.Trim().IndexOf("UpName:=") == -1))
                                {
                                    string temp = str.Trim().Substring(8);
                                    int temppos = temp.IndexOf(";");
                                    if (!(temppos == -1))
                                    {
                                        temp = temp.Substring(0, temppos);
                                        upMenuStr = temp;
                                    }
                                }
                                else if (!(str.Trim().IndexOf("Name:=") == -1))
                                {
                                    string temp = str.Trim().Substring(6);
                                    int temppos = temp.IndexOf(";");
                                    if (!(temppos == -1))
                                    {
                                        temp = temp.Substring(0, temppos);
                                        menuNameStr = temp;
                                    }
                                }
                                else { }
                            }
                            else { }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }



        /// <summary>
        /// Adds a child item to the first menu, searched depth-first, whose Text exactly equals
        /// upMenu; unlike FindSelfMenu, spaces are not ignored here. The new item's Name and Tag
        /// both hold menuName, and SetPicMenuEnevtFunction handles its Click. Returns false when no
        /// menu has that text.
        /// </summary>
        private static bool AddChildSelfMenu(ToolStripMenuItem menu, string menuName, string menuText, string upMenu)
        {
            try
            {
                bool doesFound = false;
                if (menu.Text == upMenu)
                {
                    ToolStripMenuItem newMenu = new ToolStripMenuItem();

                    newMenu.Name = menuName;
                    newMenu.Text = menuText;
                    newMenu.Tag = menuName;
                    newMenu.Click += new System.EventHandler(SetPicMenuEnevtFunction);
                    menu.DropDownItems.Add(newMenu);
                    // Delegates built from the same static method compare equal, so this detaches
                    // the handler if the parent was itself added earlier as a clickable item, and
                    // the parent then acts only as a group.
                    menu.Click -= new System.EventHandler(SetPicMenuEnevtFunction);
                    doesFound = true;
                }
                else
                {
                    if (menu.HasDropDownItems == true)
                    {
                        foreach (ToolStripItem child in menu.DropDownItems)
                        {
                            if (child is ToolStripMenuItem)
                            {
                                doesFound = AddChildSelfMenu((ToolStripMenuItem)child, menuName, menuText, upMenu);
                                if (doesFound)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                return doesFound;
            }
            catch (Exception ex)
            {
                logException(ex);
                return false;
            }
        }


        /// <summary>
        /// Depth-first search for a menu whose text equals menuName once all spaces are removed
        /// from both strings; returns true at the first match.
        /// </summary>
        private static bool FindSelfMenu(ToolStripMenuItem menu, string menuName)
        {
            try
            {
                bool doesFound = false;
                string menuNameTemp = menu.Text.Replace(" ", "");
                string menuNameTemp2 = menuName.Replace(" ", "");
                if (menuNameTemp == menuNameTemp2)
                {
                    doesFound = true;
                }
                else
                {
                    if (menu.HasDropDownItems == true)
                    {
                        foreach (ToolStripItem child in menu.DropDownItems)
                        {
                            if (child is ToolStripMenuItem)
                            {
                                doesFound = FindSelfMenu((ToolStripMenuItem)child, menuName);
                                if (doesFound)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                return doesFound;
            }
            catch (Exception ex)
            {
                logException(ex);
                return false;
            }
        }

        /// <summary>
        /// Removes every item the file loaders added, starting from each top-level menu. The
        /// foreach casts every top-level item to ToolStripMenuItem, so any other item type at that
        /// level throws and ends the removal.
        /// </summary>
        public static void DeleteSomeMainMenu(MenuStrip MainMenuStrip)
        {
            try
            {
                foreach (ToolStripMenuItem menu in MainMenuStrip.Items)
                {
                    DeleteSomeMenu(menu);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

        /// <summary>
        /// Depth-first removal: children are handled first, then the item itself is disposed when
        /// its Name equals its string Tag, the mark AddChildSelfMenu sets. Items with an int Tag
        /// are kept. Returns true when the item was disposed.
        /// </summary>
        private static bool DeleteSomeMenu(ToolStripMenuItem items)
        {
            try
            {
                if (items.HasDropDownItems == true)
                {
                    for (int i = 0; i < items.DropDownItems.Count; i++)
                    {
                        ToolStripItem child = items.DropDownItems[i];
                        if (child is ToolStripMenuItem)
                        {
                            bool delSuc = DeleteSomeMenu((ToolStripMenuItem)child);
                            // Disposing a ToolStripItem removes it from its owner's collection, so
                            // the next item shifts into slot i, and decrementing i visits it.
                            // Example: with [a, b, c], removing b at i = 1 moves c to index 1, and
                            // the loop checks index 1 again.
                            if (delSuc)
                                i--;
                        }
                    }

                    if (items.Tag is int)
                    {
                        return false;
                    }
                    // The Tag cast throws for a Tag that is neither a string nor an int; the catch
                    // then returns false and the item stays.
                    if (items.Name == (string)items.Tag)
                    {
                        items.Dispose();
                        return true;
                    }
                    return false;
                }
                else
                {
                    if (items.Tag is int)
                    {
                        return false;
                    }
                    if (items.Name == (string)items.Tag)
                    {
                        items.Dispose();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return false;
        }

        /// <summary>
        /// Click handler for indicator items, acting on selectedControl only when it is a K-line
        /// chart and otherwise showing a message. A non-numeric Tag selects a main chart style
        /// (KLine 1, BarLine 2, CloseLine 3, HighLine 4, LowLine 5), PerLine toggles the moving
        /// averages, and any other text becomes AttachePicType. A numeric Tag sets MainPicType to
        /// that number, except 7, which turns the moving averages on. Example: Tag "3" and Tag
        /// "CloseLine" both give MainPicType 3.
        /// </summary>
        private static void SetPicMenuEnevtFunction(object sender, EventArgs e)
        {
            try
            {
                int menuInt = 0;
                if (selectedControl != null)
                {
                    if (selectedControl is MarketPicKlineForm)
                    {
                        MarketPicKlineForm temp = (MarketPicKlineForm)(selectedControl);

                        string type = (string)(((ToolStripMenuItem)(sender)).Tag);
                        if (!int.TryParse(type, out menuInt))
                        {
                            if (type == "KLine")
                                temp.MainPicType = 1;
                            else if (type == "BarLine")
                                temp.MainPicType = 2;
                            else if (type == "CloseLine")
                                temp.MainPicType = 3;
                            else if (type == "HighLine")
                                temp.MainPicType = 4;
                            else if (type == "LowLine")
                                temp.MainPicType = 5;
                            else if (type == "PerLine")
                                temp.DrawKlineMA = !temp.DrawKlineMA;
                            else
                                temp.AttachePicType = type;
                        }
                        else
                        {
                            MarketPicKlineForm temp2 = (MarketPicKlineForm)(selectedControl);
                            if (menuInt == 7)
                                temp2.DrawKlineMA = true;
                            else
                                temp2.MainPicType = menuInt;
                        }
                    }
                    else
                    {
                        MessageBox.Show("must select K Line Pic From");
                    }
                }
                else
                {
                    MessageBox.Show("must select K Line Pic From");
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Context-menu version of AddMenuFromFile, with the same block format and the same steps;
        /// here ParentMenu has no default value.
        /// </summary>
        public static void AddPopMenuFromFile(ContextMenuStrip MainMenuStrip, string filePath, string ParentMenu)
        {
            try
            {
                int isBegin = 0;
                string upMenuStr = "";
                string menuNameStr = "";
                string desStr = "";
                int parentInt = 0;
                using (Stream fs = new FileStream(filePath, FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("GB2312")))
                    {
                        string[] contents = sr.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < contents.Length; i++)
                        {
                            string str = contents[i];
                            if (str.Trim().IndexOf("FileBegin") == 0)
                            {
                                isBegin = 1;
                            }
                            else if (str.Trim().IndexOf("ParBegin") == 0 && isBegin != 0)
                            {
                                // Same creation steps as in AddMenuFromFile: find or create the
                                // parent, skip an item whose text already exists, then add the
                                // item and clear the fields.
                                if (!menuNameStr.Equals("") && !desStr.Equals("") && !upMenuStr.Equals(""))
                                {

                                    //转换父菜单
                                    bool foundParent = false;
                                    foreach (ToolStripItem menu in MainMenuStrip.Items)
                                    {
                                        if (menu is ToolStripMenuItem)
                                        {
                                            foundParent = FindSelfMenu((ToolStripMenuItem)menu, upMenuStr);
                                            if (foundParent)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    if (!foundParent)
                                    {
                                        parentInt++;
                                        //寻找“选择指标”，然后加入这一个菜单
                                        foreach (ToolStripItem menu in MainMenuStrip.Items)
                                        {
                                            if (menu is ToolStripMenuItem)
                                            {
                                                bool foundChild = AddChildSelfMenu((ToolStripMenuItem)menu, "parent_" + parentInt.ToString(), upMenuStr, ParentMenu);

                                                if (foundChild)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    //判断是否已经有了子菜单
                                    foundParent = false;
                                    foreach (ToolStripItem menu in MainMenuStrip.Items)
                                    {
                                        if (menu is ToolStripMenuItem)
                                        {
                                            foundParent = FindSelfMenu((ToolStripMenuItem)menu, desStr);
                                            if (foundParent)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    if (foundParent == true)
                                    {
                                        continue; ;
                                    }
                                    bool found = false;
                                    foreach (ToolStripItem menu in MainMenuStrip.Items)
                                    {
                                        if (menu is ToolStripMenuItem)
                                        {
                                            found = AddChildSelfMenu((ToolStripMenuItem)menu, menuNameStr, desStr, upMenuStr);
                                            if (found)
                                            {
                                                break;
                                            }
                                        }
                                    }



                                    upMenuStr = "";
                                    menuNameStr = "";
                                    desStr = "";
                                }
                                isBegin = 0;
                            }
                            else if (isBegin != 0)
                            {
                                // Same key order as in AddMenuFromFile: the longer keys must be
                                // tested before Name:=, which both of them contain.
                                if (!(str.Trim().IndexOf("DrawName:=") == -1))
                                {
                                    string temp = str.Trim().Substring(10);
                                    int temppos = temp.IndexOf(";");
                                    if (!(temppos == -1))
                                    {
                                        temp = temp.Substring(0, temppos);
                                        desStr = temp;
                                    }
                                }
                                else if (!(str.Trim().IndexOf("Des:=") == -1))
                                {
                                    string temp = str.Trim().Substring(5);
                                    int temppos = temp.IndexOf(";");
                                    if (!(temppos == -1))
                                    {
                                        temp = temp.Substring(0, temppos);
                                        desStr = desStr + "  " + temp;
                                    }
                                }
                                else if (!(str.Trim().IndexOf("UpName:=") == -1))
                                {
                                    string temp = str.Trim().Substring(8);
                                    int temppos = temp.IndexOf(";");
                                    if (!(temppos == -1))
                                    {
                                        temp = temp.Substring(0, temppos);
                                        upMenuStr = temp;
                                    }
                                }
                                else if (!(str.Trim().IndexOf("Name:=") == -1))
                                {
                                    string temp = str.Trim().Substring(6);
                                    int temppos = temp.IndexOf(";");
                                    if (!(temppos == -1))
                                    {
                                        temp = temp.Substring(0, temppos);
                                        menuNameStr = temp;
                                    }
                                }
                                else { }
                            }
                            else { }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Sets Checked on the first item in the context menu whose text matches menuName with
        /// spaces ignored; nothing changes when no item matches.
        /// </summary>
        public static void FindMenuSetCheck(ContextMenuStrip MainMenuStrip, string menuName, bool bChecked)
        {
            try
            {
                foreach (ToolStripItem menu in MainMenuStrip.Items)
                {
                    if (menu is ToolStripMenuItem)
                    {
                        ToolStripMenuItem tsi = FindSelfMenuTwo((ToolStripMenuItem)menu, menuName);
                        if (tsi != null)
                        {
                            tsi.Checked = bChecked;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Works like FindSelfMenu but returns the matching item itself, or null when the subtree
        /// holds no match.
        /// </summary>
        private static ToolStripMenuItem FindSelfMenuTwo(ToolStripMenuItem menu, string menuName)
        {
            try
            {
                ToolStripMenuItem doesFound = null;
                string menuNameTemp = menu.Text.Replace(" ", "");
                string menuNameTemp2 = menuName.Replace(" ", "");
                if (menuNameTemp == menuNameTemp2)
                {
                    return menu;
                }
                else
                {
                    if (menu.HasDropDownItems == true)
                    {
                        foreach (ToolStripItem child in menu.DropDownItems)
                        {
                            if (child is ToolStripMenuItem)
                            {
                                doesFound = FindSelfMenuTwo((ToolStripMenuItem)child, menuName);
                                if (doesFound != null)
                                {
                                    return doesFound;
                                }
                            }
                        }
                    }
                }
                return doesFound;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// Maps key names to Keys values. Letters A to Z map to their keys, and both "NumPadN" and
        /// "DN" return the top-row digit Keys.DN, so "NumPad5" and "D5" give the same value. F5 and
        /// F6 are also mapped. Any other string, including lower-case letters and null, gives
        /// Keys.Clear.
        /// </summary>
        public static System.Windows.Forms.Keys ConvertStringToKeys(string inPut)
        {
            try
            {
                switch (inPut)
                {
                    case ("A"):
                        {
                            return System.Windows.Forms.Keys.A;
                        }
                    case ("B"):
                        {
                            return System.Windows.Forms.Keys.B;
                        }
                    case ("C"):
                        {
                            return System.Windows.Forms.Keys.C;
                        }
                    case ("D"):
                        {
                            return System.Windows.Forms.Keys.D;
                        }
                    case ("E"):
                        {
                            return System.Windows.Forms.Keys.E;
                        }
                    case ("F"):
                        {
                            return System.Windows.Forms.Keys.F;
                        }
                    case ("G"):
                        {
                            return System.Windows.Forms.Keys.G;
                        }
                    case ("H"):
                        {
                            return System.Windows.Forms.Keys.H;
                        }
                    case ("I"):
                        {
                            return System.Windows.Forms.Keys.I;
                        }
                    case ("J"):
                        {
                            return System.Windows.Forms.Keys.J;
                        }
                    case ("K"):
                        {
                            return System.Windows.Forms.Keys.K;
                        }
                    case ("L"):
                        {
                            return System.Windows.Forms.Keys.L;
                        }
                    case ("M"):
                        {
                            return System.Windows.Forms.Keys.M;
                        }
                    case ("N"):
                        {
                            return System.Windows.Forms.Keys.N;
                        }
                    case ("O"):
                        {
                            return System.Windows.Forms.Keys.O;
                        }
                    case ("P"):
                        {
                            return System.Windows.Forms.Keys.P;
                        }
                    case ("Q"):
                        {
                            return System.Windows.Forms.Keys.Q;
                        }
                    case ("R"):
                        {
                            return System.Windows.Forms.Keys.R;
                        }
                    case ("S"):
                        {
                            return System.Windows.Forms.Keys.S;
                        }
                    case ("T"):
                        {
                            return System.Windows.Forms.Keys.T;
                        }
                    case ("U"):
                        {
                            return System.Windows.Forms.Keys.U;
                        }
                    case ("V"):
                        {
                            return System.Windows.Forms.Keys.V;
                        }
                    case ("W"):
                        {
                            return System.Windows.Forms.Keys.W;
                        }
                    case ("X"):
                        {
                            return System.Windows.Forms.Keys.X;
                        }
                    case ("Y"):
                        {
                            return System.Windows.Forms.Keys.Y;
                        }
                    case ("Z"):
                        {
                            return System.Windows.Forms.Keys.Z;
                        }
                    case ("NumPad1"):
                        {
                            return System.Windows.Forms.Keys.D1;
                        }
                    case ("NumPad2"):
                        {
                            return System.Windows.Forms.Keys.D2;
                        }
                    case ("NumPad3"):
                        {
                            return System.Windows.Forms.Keys.D3;
                        }
                    case ("NumPad4"):
                        {
                            return System.Windows.Forms.Keys.D4;
                        }
                    case ("NumPad5"):
                        {
                            return System.Windows.Forms.Keys.D5;
                        }
                    case ("NumPad6"):
                        {
                            return System.Windows.Forms.Keys.D6;
                        }
                    case ("NumPad7"):
                        {
                            return System.Windows.Forms.Keys.D7;
                        }
                    case ("NumPad8"):
                        {
                            return System.Windows.Forms.Keys.D8;
                        }
                    case ("NumPad9"):
                        {
                            return System.Windows.Forms.Keys.D9;
                        }
                    case ("NumPad0"):
                        {
                            return System.Windows.Forms.Keys.D0;
                        }
                    case ("D1"):
                        {
                            return System.Windows.Forms.Keys.D1;
                        }
                    case ("D2"):
                        {
                            return System.Windows.Forms.Keys.D2;
                        }
                    case ("D3"):
                        {
                            return System.Windows.Forms.Keys.D3;
                        }
                    case ("D4"):
                        {
                            return System.Windows.Forms.Keys.D4;
                        }
                    case ("D5"):
                        {
                            return System.Windows.Forms.Keys.D5;
                        }
                    case ("D6"):
                        {
                            return System.Windows.Forms.Keys.D6;
                        }
                    case ("D7"):
                        {
                            return System.Windows.Forms.Keys.D7;
                        }
                    case ("D8"):
                        {
                            return System.Windows.Forms.Keys.D8;
                        }
                    case ("D9"):
                        {
                            return System.Windows.Forms.Keys.D9;
                        }
                    case ("D0"):
                        {
                            return System.Windows.Forms.Keys.D0;
                        }
                    case ("F6"):
                        {
                            return System.Windows.Forms.Keys.F6;
                        }
                    case ("F5"):
                        {
                            return Keys.F5;
                        }
                    default:
                        {
                            return System.Windows.Forms.Keys.Clear;
                        }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
                return System.Windows.Forms.Keys.Clear;
            }
        }

        /// <summary>
        /// Receives every exception caught in this class. It only builds the exception's text and
        /// discards it, so nothing is written or rethrown and each caller carries on with its own
        /// fallback value.
        /// </summary>
        public static void logException(Exception ex)
        {
            try
            {
                ex.ToString();
            }
            catch(Exception ex1)
            {
                ex1.ToString();
            }
        }
        #endregion
    }
}
