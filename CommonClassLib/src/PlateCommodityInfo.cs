/*
 * Carries one commodity's membership in a plate and plate group as three strings. MyToString packs
 * them into an '@'-separated line, MyReadString unpacks them in the same order, and MyPropToString
 * names the fields in that order.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 板块中的一个商品：板块组、板块、商品
    /// </summary>
    [Serializable]
    public class PlateCommodityInfo : NetParent
    {
        /// <summary>
        /// 板块组名称
        /// </summary>
        public string FPlateGroupName { get; set; }
        /// <summary>
        /// 板块名称
        /// </summary>
        public string FPlateName { get; set; }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string FComodityNo { get; set; }

        public override string MyToString()
        {
            // Values must not contain '@': one inside FPlateName would add a separator and move
            // FComodityNo's text to index 3, which MyReadString never reads.
            return FPlateGroupName + "@" + FPlateName + "@" + FComodityNo;
        }
        /// <summary>
        /// 需要3个字段，少于3个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] tStr = temp.Split('@');
            FPlateGroupName = tStr[0];
            FPlateName = tStr[1];
            FComodityNo = tStr[2];
        }

        public static string MyPropToString()
        {
            return "FPlateGroupName@FPlateName@FComodityNo";
        }
    }
}
