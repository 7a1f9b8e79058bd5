/*
 * A node in a contract-selection tree, holding a code, a display text, a type string and an
 * observable list of child nodes.
 */
using System.Collections.ObjectModel;

namespace CybeRa.common
{
    /// <summary>
    /// 合约选择树(WTreeSelectHeYue/WTreeSelectOption/WTreeSelectStrategy)的节点。
    /// Name为节点代码(带_D/_F/_O/_S/_Z等后缀)，DisplayName为显示文字，nodeType为节点层级类型。
    /// </summary>
    public class TreeNode
    {
        public TreeNode()
        {
            // Created non-null so callers can add children straight away, and any bound view is
            // notified of additions and removals.
            Children = new ObservableCollection<TreeNode>();
        }

        //节点代码
        public string Name { get; set; }

        //显示名称
        public string DisplayName { get; set; }

        //节点类型
        public string nodeType { get; set; }

        //子节点
        public ObservableCollection<TreeNode> Children { get; set; }
    }
}
