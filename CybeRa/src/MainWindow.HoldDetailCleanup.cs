/*
 * Removes fully closed rows from the hold-detail grid list, along with their matching
 * holdDetailList entries, then refits the grid columns.
 */
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;


using System.Management;


namespace CybeRa
{
    public partial class MainWindow : Window
    {
        #region 持仓列表
        private void removeClosedChiCangDetail()
        {
            // Iterates backward so that removing row i shifts no unvisited rows.
            for (int i = ChiCangDetailDataList.Count - 1; i >= 0; i--)
            {
                // A row is closed when its okNumber text equals the closed volume as a string,
                // e.g. "5" and 5.
                if (ChiCangDetailDataList[i].okNumber == ChiCangDetailDataList[i].pingcangVol.ToString())
                {
                    // The lookup runs before removal because the lambda reads index i.
                    var holdInfo = holdDetailList.FirstOrDefault(p => p.FCode == ChiCangDetailDataList[i].code
                         && p.FDirect == common.Utils.getBuySaleByName(ChiCangDetailDataList[i].buySale)
                         && p.FMatchNo == ChiCangDetailDataList[i].filledNo);
                    this.ChiCangDetailDataList.Remove(this.ChiCangDetailDataList[i]);
                    if (holdInfo != null)
                    { holdDetailList.Remove(holdInfo); }
                }
            }
            // Runs once, even when nothing was removed.
            this.updateDataGridColumnsWidth(this.dataGrid_ChiCang_Detail);
        }
        #endregion

        public delegate void DealTradeDataDelegate();

        public delegate void FollowPrice();
    }
}
