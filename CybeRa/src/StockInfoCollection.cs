/*
 * An ObservableCollection of StockInfo that adds no members of its own.
 */
using System.Collections.ObjectModel;

namespace CybeRa
{
    public class StockInfoCollection : ObservableCollection<StockInfo>
    {
        public StockInfoCollection()
        {
        }
    }
}
