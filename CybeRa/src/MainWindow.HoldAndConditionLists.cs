/*
 * Turns server responses, each carried as a string in NetInfo.infoT, into rows of the window's
 * position, inner-position, swap, conditional-order and stop-loss/take-profit lists. Each loader
 * decodes its list with ObjectListFromString. When a user-triggered refresh flag is set, it clears
 * the matching collections first, and it returns early when the list already has rows. Collection
 * changes are marshalled to the UI thread with Dispatcher.Invoke and the collection is locked
 * while adding. On the initial load the loaders chain: finishing positions requests
 * GETYINGSUNLIST, that handler requests GetConditionList, and the condition handler requests
 * FILLEDSEARCH.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using AuthCommon;
using CommonClassLib;
using CommonFunction;
using WpfPicture;
using CybeRa;
using CybeRa.bean;
using CybeRa.common;

namespace CybeRa
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Keeps a single summary row coded "合计" in holdDataListInner whose six quantity fields are
		/// the sums over every other row. For example, rows with totalHoldBuyNumber 3 and 5 give
		/// the summary 8.
		/// </summary>
		public void updateInnerHoldTotalInfo()
		{
			try
			{
				HoldInfoInner holdInfoInner = this.holdDataListInner.FirstOrDefault((HoldInfoInner p) => p.code == "合计");
				if (holdInfoInner != null)
				{
					// More than one row means at least one real row exists besides the summary. If
					// the summary is the only row left, it is removed instead of being summed to
					// zeros.
					if (this.holdDataListInner.Count > 1)
					{
						int num = 0;
						int num2 = 0;
						int num3 = 0;
						int num4 = 0;
						int num5 = 0;
						int num6 = 0;
						for (int i = 0; i < this.holdDataListInner.Count; i++)
						{
							// The summary row is skipped so it is never added into its own totals.
							if (this.holdDataListInner[i].code != "合计")
							{
								num += this.holdDataListInner[i].totalHoldBuyNumber;
								num2 += this.holdDataListInner[i].totalHoldSaleNumber;
								num3 += this.holdDataListInner[i].todayHoldBuyNumber;
								num4 += this.holdDataListInner[i].todayHoldSaleNumber;
								num5 += this.holdDataListInner[i].pingcangBuyNumber;
								num6 += this.holdDataListInner[i].pingcangSaleNumber;
							}
						}
						// The existing summary row's fields are set on the calling thread; only
						// adding or removing rows goes through the Dispatcher.
						holdInfoInner.totalHoldBuyNumber = num;
						holdInfoInner.totalHoldSaleNumber = num2;
						holdInfoInner.todayHoldBuyNumber = num3;
						holdInfoInner.todayHoldSaleNumber = num4;
						holdInfoInner.pingcangBuyNumber = num5;
						holdInfoInner.pingcangSaleNumber = num6;
					}
					else
					{
						// Removal runs on the UI thread because the collection is bound to the
						// grid.
						base.Dispatcher.Invoke(new Action(delegate()
						{
							ObservableCollection<HoldInfoInner> holdDataListInner = this.holdDataListInner;
							lock (holdDataListInner)
							{
								this.holdDataListInner.Remove(holdInfoInner);
							}
						}), new object[0]);
					}
				}
				else if (this.holdDataListInner.Count > 0)
				{
					// No summary row exists yet but other rows do, so a new one is built with the
					// shared "other" brushes to match the styling of the other rows.
					holdInfoInner = new HoldInfoInner();
					holdInfoInner.code = "合计";
					holdInfoInner.dataBackColor = this.other_brush_back_data;
					holdInfoInner.dataFontColor = this.other_brush_font_data;
					holdInfoInner.headerBackColor = this.other_brush_back_header;
					holdInfoInner.headerFontColor = this.other_brush_font_header;
					int num7 = 0;
					int num8 = 0;
					int num9 = 0;
					int num10 = 0;
					int num11 = 0;
					int num12 = 0;
					for (int j = 0; j < this.holdDataListInner.Count; j++)
					{
						if (this.holdDataListInner[j].code != "合计")
						{
							num7 += this.holdDataListInner[j].totalHoldBuyNumber;
							num8 += this.holdDataListInner[j].totalHoldSaleNumber;
							num9 += this.holdDataListInner[j].todayHoldBuyNumber;
							num10 += this.holdDataListInner[j].todayHoldSaleNumber;
							num11 += this.holdDataListInner[j].pingcangBuyNumber;
							num12 += this.holdDataListInner[j].pingcangSaleNumber;
						}
					}
					holdInfoInner.totalHoldBuyNumber = num7;
					holdInfoInner.totalHoldSaleNumber = num8;
					holdInfoInner.todayHoldBuyNumber = num9;
					holdInfoInner.todayHoldSaleNumber = num10;
					holdInfoInner.pingcangBuyNumber = num11;
					holdInfoInner.pingcangSaleNumber = num12;
					// The new summary is appended to the end of the collection on the UI thread.
					base.Dispatcher.Invoke(new Action(delegate()
					{
						ObservableCollection<HoldInfoInner> holdDataListInner = this.holdDataListInner;
						lock (holdDataListInner)
						{
							this.holdDataListInner.Add(holdInfoInner);
						}
					}), new object[0]);
				}
			}
			catch (Exception ex)
			{
				// Errors are only logged; the lists are left as they were at the point of failure.
				this.logException(ex);
			}
		}

		/// <summary>
		/// Finds the total row (chicangTotalList) and the display row (ChiCangDataList) with the
		/// same code and buy/sell side as the detail. It lets updateChicangTotalByDetail_add
		/// produce two rows through out parameters. Those rows are added through
		/// addChicangTotalData only when no total row existed before the call.
		/// </summary>
		private void updateHoldTotalByHoldDetailInfo(ChiCangDetailInfo detailInfo, HoldDetailResponseInfo tmpInfo, HeYueInfo heyueTmpInfo, int num)
		{
			try
			{
				ChiCangInfo chiCangInfo = this.chicangTotalList.FirstOrDefault((ChiCangInfo p) => p.code == detailInfo.code && p.buySale == detailInfo.buySale);
				ChiCangInfo chiCangInfo2 = this.ChiCangDataList.FirstOrDefault((ChiCangInfo p) => p.code == detailInfo.code && p.buySale == detailInfo.buySale);
				// The flag is taken from the lookup made before the update call, so it reflects
				// whether the total row existed beforehand.
				bool flag = false;
				if (chiCangInfo == null)
				{
					flag = true;
				}
				ChiCangInfo chiCangInfo3 = new ChiCangInfo();
				ChiCangInfo chiCangInfo4 = new ChiCangInfo();
				// The detail's okNumber text is parsed to an int with Utils.PaseInt before it is
				// passed on.
				this.updateChicangTotalByDetail_add(chiCangInfo, chiCangInfo2, tmpInfo, detailInfo, Utils.PaseInt(detailInfo.okNumber), num, heyueTmpInfo, out chiCangInfo3, out chiCangInfo4);
				if (flag)
				{
					base.Dispatcher.Invoke(new Action(delegate()
					{
						this.addChicangTotalData(chiCangInfo4, chiCangInfo3);
					}), new object[0]);
				}
			}
			catch (Exception ex)
			{
				this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, string.Concat(new object[]
				{
					ex.TargetSite,
					ex.Message,
					ex.StackTrace,
					ex.ToString()
				}));
			}
		}

		/// <summary>
		/// Loads the position-detail records. Each record is resolved to a contract and routed
		/// either to the inner-exchange hold list or to the detail list. The results are then
		/// handed to frush_ChiCangData_Load on the UI thread.
		/// </summary>
		private void updateChiCangAllData(NetInfo obj)
		{
			try
			{
				List<HoldDetailResponseInfo> list = null;
				try
				{
					list = CommonFunction.CommonFunction.ObjectListFromString<HoldDetailResponseInfo>(HoldDetailResponseInfo.MyPropToString(), obj.infoT);
				}
				catch (Exception ex)
				{
					this.do_loaddata_exception("网络不畅导致持仓数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
					this.logException(ex);
				}
				if (this.isFrushHoldDataList)
				{
					// On a user refresh, all five position collections are cleared synchronously
					// on the UI thread, so the count check below sees an empty list.
					base.Dispatcher.Invoke(new Action(delegate()
					{
						this.ChiCangDetailDataList.Clear();
						this.holdDetailList.Clear();
						this.chicangTotalList.Clear();
						this.ChiCangDataList.Clear();
						if (this.InnerTradeFlag)
						{
							this.holdDataListInner.Clear();
						}
					}), new object[0]);
				}
				// Without a refresh, an already populated list means positions were loaded
				// earlier, and this response is ignored.
				if (this.ChiCangDataList.Count > 0)
				{
					return;
				}
				List<ChiCangInfo> list2 = new List<ChiCangInfo>();
				for (int i = 0; i < list.Count; i++)
				{
					HoldDetailResponseInfo holdDetailResponseInfo = list[i];
					// The lookup code is the commodity number followed by the contract number.
					holdDetailResponseInfo.FCode = holdDetailResponseInfo.FCommodityNo + holdDetailResponseInfo.FContractNo;
					HeYueInfo heyueInfoByCode = this.getHeyueInfoByCode(holdDetailResponseInfo.FCode);
					if (heyueInfoByCode == null)
					{
						if (this.optionContractData != null)
						{
							// The search starts at index 1, so element 0 of optionContractData is
							// never matched.
							int j = 1;
							while (j < this.optionContractData.Length)
							{
								string text = this.optionContractData[j].Trim();
								// A line matches when it begins with code, "@" and exchange. For
								// example, FCode "AB01" on exchange "X" matches a line starting
								// with "AB01@X". The line is parsed and registered, and the
								// contract is looked up again.
								if (text.StartsWith(holdDetailResponseInfo.FCode + "@" + holdDetailResponseInfo.FExchangeNo))
								{
									UseContract useContract = new UseContract();
									useContract.MyReadString(text);
									this.addOrUpdateContractAndHeyueAndStockInfoByUseContract(useContract, true);
									heyueInfoByCode = this.getHeyueInfoByCode(useContract.code);
									break;
								}
								else
								{
									j++;
								}
							}
						}
						if (heyueInfoByCode == null)
						{
							// A record whose contract is still unknown is parked in
							// optionHoldDetailInfoList and logged. Per the log text, it is
							// processed again once option contracts are loaded.
							this.optionHoldDetailInfoList.Add(holdDetailResponseInfo);
							this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "合约" + holdDetailResponseInfo.FCode + "不存在，持仓数据加载失败，如果是期权合约持仓，在加载完期权合约后将重新生成持仓数据！");
							continue;
						}
					}
					// The carry money decimal length plus two is passed on; for example, a length
					// of 2 gives 4.
					int sum_num = this.getMoneyDotLength_Carry(heyueInfoByCode) + 2;
					// Records whose exchange code is an inner or energy exchange go to the inner
					// hold list; all other records go to the detail list.
					if (Utils.isInnerContractNew(heyueInfoByCode.jiaoyisuo_code) || Utils.isInnerContractNengYuan(heyueInfoByCode.jiaoyisuo_code))
					{
						this.addHoldDataInnerByHoldDetailResponseInfo(holdDetailResponseInfo, heyueInfoByCode, sum_num);
					}
					else
					{
						this.addHoldDetailDataByHoldDetailResponseInfo(holdDetailResponseInfo, heyueInfoByCode, sum_num);
					}
				}
				// The layout matches what frush_ChiCangData_Load reads: rows to add, account,
				// record count, and the last record (null when the response was empty).
				object[] objs = new object[4];
				objs[0] = list2;
				objs[1] = obj.accountNo;
				objs[2] = list.Count;
				if (list.Count > 0)
				{
					objs[3] = list[list.Count - 1];
				}
				else
				{
					objs[3] = null;
				}
				base.Dispatcher.Invoke(new Action(delegate()
				{
					this.frush_ChiCangData_Load(objs);
				}), new object[0]);
			}
			catch (Exception ex2)
			{
				this.do_loaddata_exception("持仓数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);
				this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, string.Concat(new object[]
				{
					ex2.TargetSite,
					ex2.Message,
					ex2.StackTrace,
					ex2.ToString()
				}));
				// On a refresh failure the refresh button is re-enabled and the loading display is
				// ended. The flag is cleared after that UI work is queued.
				if (this.isFrushHoldDataList)
				{
					base.Dispatcher.Invoke(new Action(delegate()
					{
						this.button_Frush_ChiCang.IsEnabled = true;
						this.endLoadData();
					}), new object[0]);
					this.isFrushHoldDataList = false;
				}
			}
		}

		/// <summary>
		/// 持仓数据处理完后在界面线程刷新持仓：paramsObj[0]是要加到持仓列表的持仓行，[1]是账户；
		/// 持仓明细加载(updateChiCangAllData)还带[2]记录数和[3]最后一条记录。
		/// 用户刷新时恢复刷新按钮并结束加载界面，否则接着请求止损止盈设置。
		/// </summary>
		private void frush_ChiCangData_Load(object[] paramsObj)
		{
			try
			{
				List<ChiCangInfo> list = paramsObj[0] as List<ChiCangInfo>;
				if (list != null)
				{
					ObservableCollection<ChiCangInfo> chiCangDataList = this.ChiCangDataList;
					lock (chiCangDataList)
					{
						for (int i = 0; i < list.Count; i++)
						{
							this.ChiCangDataList.Add(list[i]);
						}
					}
				}
				if (paramsObj.Length > 2)
				{
					this.errorMsgLog.log(LogLevel.IMPORTANT, "账户" + paramsObj[1] + "持仓数据加载完成，记录数：" + paramsObj[2]);
				}
				// Runs only after any new rows have been added, so the refresh and the total hint
				// see the complete list.
				this.frush_ChiCangData();
				this.frush_ChiCang_Total_Hint();
				if (this.isFrushHoldDataList)
				{
					this.button_Frush_ChiCang.IsEnabled = true;
					this.endLoadData();
					this.isFrushHoldDataList = false;
				}
				else
				{
					// 首次加载：持仓之后请求止损止盈设置
					this.do_RequestLoadData(CommandCode.GETYINGSUNLIST, false);
				}
			}
			catch (Exception ex)
			{
				this.logException(ex);
			}
		}

		/// <summary>
		/// Generates swap data for each record in the batch, then requests the next batch using the
		/// last record's date and change number. An empty batch therefore ends the request chain.
		/// </summary>
		private void updateTiaoQiData(NetInfo obj)
		{
			try
			{
				List<ChangeDateResponseInfo> list = CommonFunction.CommonFunction.ObjectListFromString<ChangeDateResponseInfo>(ChangeDateResponseInfo.MyPropToString(), obj.infoT);
				for (int i = 0; i < list.Count; i++)
				{
					ChangeDateResponseInfo changeDateResponseInfo = list[i];
					this.generateTiaoQiData(changeDateResponseInfo);
				}
				if (list.Count > 0)
				{
					string frushDate = list[list.Count - 1].date;
					string changeNo = list[list.Count - 1].changeNo;
					this.sendTiaoQiListRequestMessage(frushDate, changeNo, this.currentUser);
				}
			}
			catch (ZDException ex)
			{
				this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, string.Concat(new object[]
				{
					ex.TargetSite,
					ex.Message,
					ex.StackTrace,
					ex.ToString()
				}));
				this.do_loaddata_exception("调期数据加载异常，系统将自动关闭，请重新登录系统！", true, true, true);
			}
			catch (Exception ex2)
			{
				this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, string.Concat(new object[]
				{
					ex2.TargetSite,
					ex2.Message,
					ex2.StackTrace,
					ex2.ToString()
				}));
				this.do_loaddata_exception("调期数据加载异常，系统将自动关闭，请重新登录系统！", true, true, true);
			}
		}

		/// <summary>
		/// Loads conditional orders. It clears the list first when the refresh flag is set, skips
		/// loading when rows remain, and builds rows on the UI thread. On the initial load it then
		/// requests FILLEDSEARCH.
		/// </summary>
		private void updateConditionListData(NetInfo obj)
		{
			try
			{
				List<ConditionReqInfo> responseInfoList = null;
				try
				{
					responseInfoList = CommonFunction.CommonFunction.ObjectListFromString<ConditionReqInfo>(ConditionReqInfo.MyPropToString(), obj.infoT);
				}
				catch (Exception ex)
				{
					this.do_loaddata_exception("网络不畅导致条件单设置数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
					this.logException(ex);
				}
				if (this.isFrushConditionDataList)
				{
					base.Dispatcher.Invoke(new Action(delegate()
					{
						this.conditionDataList.Clear();
					}), new object[0]);
				}
				// Reached only when no refresh cleared the list; a populated list means
				// conditional orders were already loaded.
				if (this.conditionDataList.Count > 0)
				{
					return;
				}
				base.Dispatcher.Invoke(new Action(delegate()
				{
					for (int i = 0; i < responseInfoList.Count; i++)
					{
						ConditionReqInfo tmpInfo = responseInfoList[i];
						try
						{
							// A record whose tjLocalNo is already present, whether from earlier or
							// from this same batch, is skipped. If the lookup itself throws, the
							// error is logged and the record is still added.
							if (this.conditionDataList.FirstOrDefault((CybeRa.bean.ConditionOrderInfo p) => p.tjLocalNo == tmpInfo.tjLocalNo) != null)
							{
								continue;
							}
						}
						catch (Exception ex)
						{
							this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, string.Concat(new object[]
							{
								ex.TargetSite,
								ex.Message,
								ex.StackTrace,
								ex.ToString()
							}));
						}
						CybeRa.bean.ConditionOrderInfo conditionOrderInfo = new CybeRa.bean.ConditionOrderInfo();
						conditionOrderInfo.dataBackColor = this.other_brush_back_data;
						conditionOrderInfo.dataFontColor = this.other_brush_font_data;
						conditionOrderInfo.headerBackColor = this.other_brush_back_header;
						conditionOrderInfo.headerFontColor = this.other_brush_font_header;
						// The row's remaining fields are filled from the response record by
						// updateConditionOrderInfoByConditionReqInfo.
						this.updateConditionOrderInfoByConditionReqInfo(conditionOrderInfo, tmpInfo);
						ObservableCollection<CybeRa.bean.ConditionOrderInfo> conditionDataList = this.conditionDataList;
						lock (conditionDataList)
						{
							this.conditionDataList.Add(conditionOrderInfo);
						}
					}
					// A user refresh ends here by restoring the button; the initial load instead
					// continues the chain.
					if (this.isFrushConditionDataList)
					{
						this.button_FrushTiaoJianData.IsEnabled = true;
						this.endLoadData();
						this.isFrushConditionDataList = false;
					}
					else
					{
						this.do_RequestLoadData(CommandCode.FILLEDSEARCH, false);
					}
				}), new object[0]);
			}
			catch (Exception ex2)
			{
				// A failure during a refresh only restores the UI. A failure during the initial
				// load is logged and triggers the exit message.
				if (this.isFrushConditionDataList)
				{
					base.Dispatcher.Invoke(new Action(delegate()
					{
						this.button_FrushTiaoJianData.IsEnabled = true;
						this.endLoadData();
					}), new object[0]);
					this.isFrushConditionDataList = false;
				}
				else
				{
					this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, string.Concat(new object[]
					{
						ex2.TargetSite,
						ex2.Message,
						ex2.StackTrace,
						ex2.ToString()
					}));
					this.do_loaddata_exception("条件单数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);
				}
			}
		}

		/// <summary>
		/// Loads stop-loss/take-profit settings. There is no refresh clearing here, so once the
		/// list has rows every later response is ignored.
		/// </summary>
		private void updateYingSunListData(NetInfo obj)
		{
			try
			{
				if (this.yingsunsetDataList.Count > 0)
				{
					return;
				}
				List<YingSunListResponseInfo> responseInfoList = null;
				try
				{
					responseInfoList = CommonFunction.CommonFunction.ObjectListFromString<YingSunListResponseInfo>(YingSunListResponseInfo.MyPropToString(), obj.infoT);
				}
				catch (Exception ex)
				{
					this.do_loaddata_exception("网络不畅导致止损止盈设置数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
					this.logException(ex);
				}
				base.Dispatcher.Invoke(new Action(delegate()
				{
					for (int i = 0; i < responseInfoList.Count; i++)
					{
						YingSunListResponseInfo tmpInfo = responseInfoList[i];
						try
						{
							// Rows are de-duplicated by yingsunNo; if the lookup throws, the error
							// is logged and the row is still built.
							if (this.yingsunsetDataList.FirstOrDefault((YingSunSetInfo p) => p.yingsunNo == tmpInfo.yingsunNo) != null)
							{
								continue;
							}
						}
						catch (Exception ex2)
						{
							this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, string.Concat(new object[]
							{
								ex2.TargetSite,
								ex2.Message,
								ex2.StackTrace,
								ex2.ToString()
							}));
						}
						YingSunSetInfo yingSunSetInfo = new YingSunSetInfo();
						yingSunSetInfo.dataBackColor = this.other_brush_back_data;
						yingSunSetInfo.dataFontColor = this.other_brush_font_data;
						yingSunSetInfo.headerBackColor = this.other_brush_back_header;
						yingSunSetInfo.headerFontColor = this.other_brush_font_header;
						yingSunSetInfo.buySale = Utils.getBuySaleByCode(tmpInfo.buySale);
						yingSunSetInfo.canceledQuantity = (Utils.isNull(tmpInfo.canceledQuantity) ? "0" : tmpInfo.canceledQuantity);
						yingSunSetInfo.contractNo = tmpInfo.contractNo;
						yingSunSetInfo.exchangeNo = tmpInfo.exchangeNo;
						HeYueInfo heyueInfoByCode = this.getHeyueInfoByCode(yingSunSetInfo.contractNo);
						// A setting whose contract is unknown is logged and left out of the list.
						if (heyueInfoByCode == null)
						{
							this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "合约" + yingSunSetInfo.contractNo + "不存在，盈损单数据" + tmpInfo.localNo + "加载失败！");
						}
						else
						{
							int num = 0;
							if (heyueInfoByCode != null)
							{
								num = heyueInfoByCode.dotLength;
								yingSunSetInfo.contractName = heyueInfoByCode.name;
								yingSunSetInfo.exchangeName = heyueInfoByCode.jiaoyisuo_name;
							}
							yingSunSetInfo.filledQuantity = (Utils.isNull(tmpInfo.filledQuantity) ? "0" : tmpInfo.filledQuantity);
							yingSunSetInfo.localNo = tmpInfo.localNo;
							long num2;
							// Tracks the highest numeric localNo seen. For example, with a maximum
							// of 120 and localNo "135", maxYingSunLocalNo becomes 135, while "100"
							// leaves it unchanged.
							if (this.maxYingSunLocalNo < Utils.PaseLong(yingSunSetInfo.localNo))
							{
								num2 = Utils.PaseLong(yingSunSetInfo.localNo);
								this.maxYingSunLocalNo = num2;
							}
							yingSunSetInfo.orderQuantity = tmpInfo.orderQuantity;
							yingSunSetInfo.status = Utils.getYingSunSetStatusNameByCode(tmpInfo.status);
							// A point value of "0" is shown blank. Prices are formatted with the
							// contract's dotLength.
							yingSunSetInfo.stopLossDot = ((Utils.nvl(tmpInfo.stopLossDot) == "0") ? "" : Utils.nvl(tmpInfo.stopLossDot));
							yingSunSetInfo.stopLossPrice = Utils.getFormatMoney_DotLenOld(tmpInfo.stopLossPrice, num);
							yingSunSetInfo.stopProfitDot = ((Utils.nvl(tmpInfo.stopProfitDot) == "0") ? "" : Utils.nvl(tmpInfo.stopProfitDot));
							yingSunSetInfo.stopProfitPrice = Utils.getFormatMoney_DotLenOld(tmpInfo.stopProfitPrice, num);
							yingSunSetInfo.triggerType = Utils.getYingSunSetTriggerTypeNameByCode(tmpInfo.triggerType);
							yingSunSetInfo.orderType = Utils.getOrderTypeByCd(tmpInfo.orderType);
							yingSunSetInfo.userId = tmpInfo.userId;
							yingSunSetInfo.yingsunNo = tmpInfo.yingsunNo;
							yingSunSetInfo.traceFlag = tmpInfo.traceFlag;
							yingSunSetInfo.tracePriceDiff = tmpInfo.tracePriceDiff;
							yingSunSetInfo.openPrice = tmpInfo.openPrice;
							// Only "1" in isPermanent is shown as permanent; any other value,
							// including empty, is shown as valid for the day.
							if (Utils.nvl(tmpInfo.isPermanent) == "1")
							{
								yingSunSetInfo.validity = "永久有效";
							}
							else
							{
								yingSunSetInfo.validity = "当天有效";
							}
							// For trailing orders (traceFlag "1"), the take-profit price, points
							// and order price are cleared.
							if (yingSunSetInfo.traceFlag == "1")
							{
								yingSunSetInfo.stopProfitPrice = "";
								yingSunSetInfo.stopProfitDot = "";
								yingSunSetInfo.stopProfitOrderPrice = 0m;
							}
							if (!Utils.isNull(tmpInfo.activeDateTime))
							{
								// The first eight characters are formatted through getDateDisplay
								// and the rest is appended unchanged, so the value must be at
								// least eight characters long.
								yingSunSetInfo.activeDateTime = Utils.getDateDisplay(tmpInfo.activeDateTime.Substring(0, 8)) + tmpInfo.activeDateTime.Substring(8);
							}
							// triggerCondition is unsigned, so only zero falls back to the default
							// of 1.
							if (tmpInfo.triggerCondition > 0U)
							{
								yingSunSetInfo.triggerCondition = tmpInfo.triggerCondition;
							}
							else
							{
								yingSunSetInfo.triggerCondition = 1;
							}
							yingSunSetInfo.triggerConditionDisplay = Utils.getTriggerConditionDisplay(yingSunSetInfo.triggerCondition);
							yingSunSetInfo.closeFlag = Utils.getCloseFlagByCd(tmpInfo.closeFlag);
							ObservableCollection<YingSunSetInfo> yingsunsetDataList = this.yingsunsetDataList;
							lock (yingsunsetDataList)
							{
								this.yingsunsetDataList.Add(yingSunSetInfo);
							}
						}
					}
					// The grid source is set after the list is filled, and then conditional orders
					// are requested as the next step of the load chain.
					this.dataGrid_ChiCang_YingSunSet.ItemsSource = this.yingsunsetDataList;
					this.do_RequestLoadData(CommandCode.GetConditionList, false);
				}), new object[0]);
			}
			catch (Exception ex3)
			{
				this.do_loaddata_exception("止损止盈设置数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);
				this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, string.Concat(new object[]
				{
					ex3.TargetSite,
					ex3.Message,
					ex3.StackTrace,
					ex3.ToString()
				}));
			}
		}
	}
}
