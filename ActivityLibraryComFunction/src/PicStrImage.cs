/*
 * Exposes fixed resource entries as static read-only properties of PicStrImage, so callers fetch
 * display strings and bitmaps by member name instead of by key literal. Every getter makes a
 * single call on ResourceManager, passing a key spelled exactly like its own name together with
 * resourceCulture, and returns the result without caching it, so each read repeats the lookup.
 * Strings come in groups that share a stem and differ only by a _CN, _CNH or _EN suffix, while
 * bitmaps come in _One and _Two pairs. Nothing here writes any state, and ResourceManager must be
 * non-null before any getter is read.
 */
namespace ActivityLibraryComFunction.ImageLanguage {
    internal partial class PicStrImage {
        
        /// <summary>
        /// The literal passed to GetString is the real lookup key, and it matches the property name
        /// exactly. Renaming the property leaves reads working, but editing the literal points the
        /// getter at a different entry, and the compiler cannot catch a typo there because the key
        /// is only a string.
        /// </summary>
        internal static string AlarmViewer_chkAutoStart_EN {
            get {
                // Returns whatever GetString produces for this key and resourceCulture, null
                // included, with no fallback text added. A caller that assigns the result straight
                // to a control's text, or concatenates it, receives exactly that value.
                return ResourceManager.GetString("AlarmViewer_chkAutoStart_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the DelHis group: one stem, three keys ending in _CN, _CNH and _EN. No getter
        /// inspects resourceCulture to choose a suffix, so the caller decides which of the three
        /// members to read.
        /// </summary>
        internal static string AlarmViewer_DelHis_CN {
            get {
                // Each suffix is its own resource entry. Adding another variant means adding
                // another entry and another property of this same shape; the existing three
                // getters are left untouched.
                return ResourceManager.GetString("AlarmViewer_DelHis_CN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _CNH key is matched as a whole string, so it is not treated as an extension of the
        /// _CN key. Reading either member never returns the other's text, even though one suffix
        /// begins with the other.
        /// </summary>
        internal static string AlarmViewer_DelHis_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_DelHis_CNH", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last of the DelHis group. Like its two siblings, this getter has no parameters, so any
        /// choice between the variants has to happen before this property is read.
        /// </summary>
        internal static string AlarmViewer_DelHis_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_DelHis_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// DelMessage, DelMessage2 and DelMessage3 are three distinct stems with three suffixes
        /// each, nine keys in all. The digit is part of the key, so AlarmViewer_DelMessage_EN and
        /// AlarmViewer_DelMessage2_EN read unrelated entries.
        /// </summary>
        internal static string AlarmViewer_DelMessage_CN {
            get {
                // Like every string getter here, this one reads the entry fresh on each access. A
                // string the caller stored earlier stays as it was read, while a later read goes
                // through the lookup again with the current resourceCulture.
                return ResourceManager.GetString("AlarmViewer_DelMessage_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_DelMessage_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_DelMessage_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_DelMessage_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_DelMessage_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second DelMessage stem. The digit sits before the suffix, so a key assembled as stem,
        /// digit, suffix matches this entry, while stem, suffix, digit does not match anything in
        /// this class.
        /// </summary>
        internal static string AlarmViewer_DelMessage2_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_DelMessage2_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_DelMessage2_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_DelMessage2_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_DelMessage2_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_DelMessage2_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Third DelMessage stem, with the same three suffixes. All nine DelMessage getters differ
        /// only in their key literal, so a wrong digit or suffix in one literal silently reads a
        /// neighbouring message.
        /// </summary>
        internal static string AlarmViewer_DelMessage3_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_DelMessage3_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_DelMessage3_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_DelMessage3_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_DelMessage3_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_DelMessage3_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Beginning of the dgvHis keys: five stems, alarmContractNo, currentPrice, hisName,
        /// hisReason and hisTime, each with the three suffixes. That makes fifteen getters in a row
        /// with identical shape, differing only in the key literal.
        /// </summary>
        internal static string AlarmViewer_dgvHis_alarmContractNo_CN {
            get {
                // Reads through ResourceManager rather than from a field, so the first access to
                // this key pays for the lookup and so does every later one.
                return ResourceManager.GetString("AlarmViewer_dgvHis_alarmContractNo_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_dgvHis_alarmContractNo_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_alarmContractNo_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_dgvHis_alarmContractNo_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_alarmContractNo_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// currentPrice stem of the dgvHis group. Its three members follow the same _CN, _CNH, _EN
        /// order as the rest, which keeps the suffix order uniform for anyone scanning or adding
        /// keys.
        /// </summary>
        internal static string AlarmViewer_dgvHis_currentPrice_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_currentPrice_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_dgvHis_currentPrice_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_currentPrice_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_dgvHis_currentPrice_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_currentPrice_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// hisName stem. The lowercase "his" prefix is part of the key and has to be kept as
        /// written in each of the three literals.
        /// </summary>
        internal static string AlarmViewer_dgvHis_hisName_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_hisName_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_dgvHis_hisName_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_hisName_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_dgvHis_hisName_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_hisName_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// hisReason stem, three getters with the same pattern. A key added to this group should
        /// follow the AlarmViewer_dgvHis_ prefix exactly, because the lookup works on the whole
        /// key.
        /// </summary>
        internal static string AlarmViewer_dgvHis_hisReason_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_hisReason_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_dgvHis_hisReason_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_hisReason_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_dgvHis_hisReason_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_hisReason_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// hisTime stem, the last of the five dgvHis stems. The grdAlarmView keys that follow form
        /// a separate group under their own prefix.
        /// </summary>
        internal static string AlarmViewer_dgvHis_hisTime_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_hisTime_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_dgvHis_hisTime_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_hisTime_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_dgvHis_hisTime_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_dgvHis_hisTime_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// grdAlarmView keys: four stems, alarmContract, alarmName, Alarmstatus and alarmType, each
        /// with three suffixes, twelve getters in all. alarmContract here and alarmContractNo in
        /// the dgvHis group are two separate keys.
        /// </summary>
        internal static string AlarmViewer_grdAlarmView_alarmContract_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_alarmContract_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_grdAlarmView_alarmContract_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_alarmContract_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_grdAlarmView_alarmContract_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_alarmContract_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// alarmName stem of grdAlarmView. Its entries are looked up independently of the dgvHis
        /// hisName entries, so the two can hold different text.
        /// </summary>
        internal static string AlarmViewer_grdAlarmView_alarmName_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_alarmName_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_grdAlarmView_alarmName_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_alarmName_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_grdAlarmView_alarmName_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_alarmName_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keep the Alarmstatus literal exactly as written, with a capital A and a lowercase s. The
        /// lookup goes by this string and not by the property name, so changing its casing to match
        /// its neighbours changes the key.
        /// </summary>
        internal static string AlarmViewer_grdAlarmView_Alarmstatus_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_Alarmstatus_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_grdAlarmView_Alarmstatus_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_Alarmstatus_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_grdAlarmView_Alarmstatus_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_Alarmstatus_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// alarmType, the last grdAlarmView stem. It closes the twelve-getter block that began with
        /// alarmContract.
        /// </summary>
        internal static string AlarmViewer_grdAlarmView_alarmType_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_alarmType_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_grdAlarmView_alarmType_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_alarmType_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_grdAlarmView_alarmType_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_grdAlarmView_alarmType_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// lblAlarmTips stem with three suffixes. Like all the string getters, it passes
        /// resourceCulture along with the key, so the entry returned depends on both the key and
        /// that culture value.
        /// </summary>
        internal static string AlarmViewer_lblAlarmTips_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_lblAlarmTips_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_lblAlarmTips_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_lblAlarmTips_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_lblAlarmTips_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_lblAlarmTips_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// lblHistory stem, three getters. Each one is an independent lookup, so a missing or
        /// renamed entry affects only the member whose literal names it.
        /// </summary>
        internal static string AlarmViewer_lblHistory_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_lblHistory_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_lblHistory_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_lblHistory_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_lblHistory_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_lblHistory_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// ModMessage is a single stem without a digit, unlike the three DelMessage stems, so it
        /// has just three keys.
        /// </summary>
        internal static string AlarmViewer_ModMessage_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_ModMessage_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_ModMessage_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_ModMessage_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_ModMessage_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_ModMessage_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The del and delAll keys share the prefix AlarmViewer_toolStripMenuItem_del, but lookup
        /// matches whole keys, so reading a _del_ member never returns delAll text.
        /// </summary>
        internal static string AlarmViewer_toolStripMenuItem_del_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_toolStripMenuItem_del_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_toolStripMenuItem_del_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_toolStripMenuItem_del_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_toolStripMenuItem_del_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_toolStripMenuItem_del_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// delAll stem, three getters. Its keys differ from the del keys only by "All" before the
        /// suffix, so a copy-and-edit of a literal here has to change that part too.
        /// </summary>
        internal static string AlarmViewer_toolStripMenuItem_delAll_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_toolStripMenuItem_delAll_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_toolStripMenuItem_delAll_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_toolStripMenuItem_delAll_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_toolStripMenuItem_delAll_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_toolStripMenuItem_delAll_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// viewTime stem under the toolStripMenuItem prefix, three getters with the usual suffix
        /// order.
        /// </summary>
        internal static string AlarmViewer_toolStripMenuItem_viewTime_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_toolStripMenuItem_viewTime_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_toolStripMenuItem_viewTime_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_toolStripMenuItem_viewTime_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_toolStripMenuItem_viewTime_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_toolStripMenuItem_viewTime_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unalarmed stem, three getters. Each getter returns the entry text as stored, with no
        /// formatting applied.
        /// </summary>
        internal static string AlarmViewer_Unalarmed_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_Unalarmed_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_Unalarmed_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_Unalarmed_CNH", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_Unalarmed_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_Unalarmed_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// ViewContract stem, the last of the string groups before the bitmap members.
        /// </summary>
        internal static string AlarmViewer_ViewContract_CN {
            get {
                return ResourceManager.GetString("AlarmViewer_ViewContract_CN", resourceCulture);
            }
        }
        
        internal static string AlarmViewer_ViewContract_CNH {
            get {
                return ResourceManager.GetString("AlarmViewer_ViewContract_CNH", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last string getter before the bitmap members. The getters that follow use GetObject and
        /// a cast instead of GetString.
        /// </summary>
        internal static string AlarmViewer_ViewContract_EN {
            get {
                return ResourceManager.GetString("AlarmViewer_ViewContract_EN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn15M_One {
            get {
                // GetObject returns an object, so the result is held as object until the cast on
                // the next line turns it into a Bitmap. The same key-plus-resourceCulture lookup
                // rule as for strings applies.
                object obj = ResourceManager.GetObject("btn15M_One", resourceCulture);
                // This is a direct cast, not "as", so a null result passes through as null, while
                // an entry holding some other type throws InvalidCastException at the moment the
                // property is read, not later when the image is drawn.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn15M_Two {
            get {
                // btn15M_Two pairs with btn15M_One. The two members read separate entries; nothing
                // here links them, so each can be replaced independently.
                object obj = ResourceManager.GetObject("btn15M_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn1M_One {
            get {
                // The stems btn1M, btn3M, btn5M, btn15M, btn30M and btn60M differ only in their
                // number, and each has its own _One and _Two entries. The numbers are key text
                // only and are never parsed.
                object obj = ResourceManager.GetObject("btn1M_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn1M_Two {
            get {
                object obj = ResourceManager.GetObject("btn1M_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn30M_One {
            get {
                // btn30M and btn30S differ only in the letter before the underscore, so their keys
                // are distinct; the btn30S pair follows further down.
                object obj = ResourceManager.GetObject("btn30M_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn30M_Two {
            get {
                object obj = ResourceManager.GetObject("btn30M_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn30S_One {
            get {
                // btn30S_One, the only bitmap stem here ending in S after a number. Its literal
                // must keep that letter, or it reads the btn30M entry instead.
                object obj = ResourceManager.GetObject("btn30S_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn30S_Two {
            get {
                object obj = ResourceManager.GetObject("btn30S_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn3M_One {
            get {
                object obj = ResourceManager.GetObject("btn3M_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn3M_Two {
            get {
                object obj = ResourceManager.GetObject("btn3M_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn5M_One {
            get {
                object obj = ResourceManager.GetObject("btn5M_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn5M_Two {
            get {
                object obj = ResourceManager.GetObject("btn5M_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn60M_One {
            get {
                object obj = ResourceManager.GetObject("btn60M_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btn60M_Two {
            get {
                object obj = ResourceManager.GetObject("btn60M_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnDay_One {
            get {
                // btnDay opens the calendar-named stems, btnDay, btnWeek, btnMonth and btnYear,
                // each a _One and _Two pair with the same cast.
                object obj = ResourceManager.GetObject("btnDay_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnDay_Two {
            get {
                object obj = ResourceManager.GetObject("btnDay_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnHome_One {
            get {
                // btnHome pair. The same cast rule holds: an entry of another type fails here, on
                // access.
                object obj = ResourceManager.GetObject("btnHome_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnHome_Two {
            get {
                object obj = ResourceManager.GetObject("btnHome_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnMonth_One {
            get {
                object obj = ResourceManager.GetObject("btnMonth_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnMonth_Two {
            get {
                object obj = ResourceManager.GetObject("btnMonth_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnMultD_One {
            get {
                // btnMultD, btnMultM and btnMultS are three separate stems that differ only in the
                // final letter, each with a _One and _Two member.
                object obj = ResourceManager.GetObject("btnMultD_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnMultD_Two {
            get {
                object obj = ResourceManager.GetObject("btnMultD_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnMultM_One {
            get {
                object obj = ResourceManager.GetObject("btnMultM_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnMultM_Two {
            get {
                object obj = ResourceManager.GetObject("btnMultM_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnMultS_One {
            get {
                object obj = ResourceManager.GetObject("btnMultS_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnMultS_Two {
            get {
                object obj = ResourceManager.GetObject("btnMultS_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnTick_One {
            get {
                // btnTick has three bitmap members, _One, _One01 and _Two, where every other
                // bitmap stem has two.
                object obj = ResourceManager.GetObject("btnTick_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnTick_One01 {
            get {
                // btnTick_One01 is its own key, not an index or variant derived from btnTick_One;
                // it reads a separate entry.
                object obj = ResourceManager.GetObject("btnTick_One01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnTick_Two {
            get {
                // btnTick_Two completes the btnTick group. As with the other stems, reading it
                // does not touch the _One or _One01 entries.
                object obj = ResourceManager.GetObject("btnTick_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnTime_One {
            get {
                // btnTime pair, same shape as the other bitmap getters.
                object obj = ResourceManager.GetObject("btnTime_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnTime_Two {
            get {
                object obj = ResourceManager.GetObject("btnTime_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnWeek_One {
            get {
                object obj = ResourceManager.GetObject("btnWeek_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnWeek_Two {
            get {
                object obj = ResourceManager.GetObject("btnWeek_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnYear_One {
            get {
                // btnYear pair, the last bitmap stem. The members after it are string getters
                // again, using GetString with no cast.
                object obj = ResourceManager.GetObject("btnYear_One", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        internal static System.Drawing.Bitmap btnYear_Two {
            get {
                // The final bitmap lookup. Any key added to this block needs both the GetObject
                // call and the Bitmap cast, or the property type will not match.
                object obj = ResourceManager.GetObject("btnYear_Two", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// CommInfo_CommInfo repeats the word in the stem, and the literal keeps both parts. It has
        /// the usual three suffixes.
        /// </summary>
        internal static string CommInfo_CommInfo_CN {
            get {
                return ResourceManager.GetString("CommInfo_CommInfo_CN", resourceCulture);
            }
        }
        
        internal static string CommInfo_CommInfo_CNH {
            get {
                return ResourceManager.GetString("CommInfo_CommInfo_CNH", resourceCulture);
            }
        }
        
        internal static string CommInfo_CommInfo_EN {
            get {
                return ResourceManager.GetString("CommInfo_CommInfo_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the Exchange_ keys: 25 stems and 74 getters in total. Most stems have three
        /// suffixes; one stem has only two.
        /// </summary>
        internal static string Exchange_BMD_CN {
            get {
                return ResourceManager.GetString("Exchange_BMD_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_BMD_CNH {
            get {
                return ResourceManager.GetString("Exchange_BMD_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_BMD_EN {
            get {
                return ResourceManager.GetString("Exchange_BMD_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// CFFEX stem, three getters. Each exchange key is the Exchange_ prefix, the stem as
        /// written, and then the suffix.
        /// </summary>
        internal static string Exchange_CFFEX_CN {
            get {
                return ResourceManager.GetString("Exchange_CFFEX_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_CFFEX_CNH {
            get {
                return ResourceManager.GetString("Exchange_CFFEX_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_CFFEX_EN {
            get {
                return ResourceManager.GetString("Exchange_CFFEX_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Exchange_CME_CBT_CN and Exchange_CME_CN are separate keys. The extra _CBT segment sits
        /// between the stem and the suffix, so splitting a key on underscores does not always give
        /// the same number of parts.
        /// </summary>
        internal static string Exchange_CME_CBT_CN {
            get {
                return ResourceManager.GetString("Exchange_CME_CBT_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_CME_CBT_CNH {
            get {
                return ResourceManager.GetString("Exchange_CME_CBT_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_CME_CBT_EN {
            get {
                return ResourceManager.GetString("Exchange_CME_CBT_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Plain CME stem. Its keys are not prefixes of the CME_CBT keys in any way lookup cares
        /// about, because each key is matched whole.
        /// </summary>
        internal static string Exchange_CME_CN {
            get {
                return ResourceManager.GetString("Exchange_CME_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_CME_CNH {
            get {
                return ResourceManager.GetString("Exchange_CME_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_CME_EN {
            get {
                return ResourceManager.GetString("Exchange_CME_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// CMEOption joins its parts without an underscore, unlike CME_CBT, so literals for new
        /// keys must copy whichever form the entry uses.
        /// </summary>
        internal static string Exchange_CMEOption_CN {
            get {
                return ResourceManager.GetString("Exchange_CMEOption_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_CMEOption_CNH {
            get {
                return ResourceManager.GetString("Exchange_CMEOption_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_CMEOption_EN {
            get {
                return ResourceManager.GetString("Exchange_CMEOption_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// CZCE stem, three getters with the standard suffixes.
        /// </summary>
        internal static string Exchange_CZCE_CN {
            get {
                return ResourceManager.GetString("Exchange_CZCE_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_CZCE_CNH {
            get {
                return ResourceManager.GetString("Exchange_CZCE_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_CZCE_EN {
            get {
                return ResourceManager.GetString("Exchange_CZCE_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// DCE stem. A copy-and-edit of the neighbouring CZCE getter has to change every occurrence
        /// of the stem in the literal.
        /// </summary>
        internal static string Exchange_DCE_CN {
            get {
                return ResourceManager.GetString("Exchange_DCE_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_DCE_CNH {
            get {
                return ResourceManager.GetString("Exchange_DCE_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_DCE_EN {
            get {
                return ResourceManager.GetString("Exchange_DCE_EN", resourceCulture);
            }
        }
        
        internal static string Exchange_DGCX_CN {
            get {
                return ResourceManager.GetString("Exchange_DGCX_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_DGCX_CNH {
            get {
                return ResourceManager.GetString("Exchange_DGCX_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_DGCX_EN {
            get {
                return ResourceManager.GetString("Exchange_DGCX_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// DME is the only Exchange_ stem here with two members, _CN and _EN. There is no
        /// Exchange_DME_CNH property, so code that picks a member by suffix must handle this stem
        /// separately.
        /// </summary>
        internal static string Exchange_DME_CN {
            get {
                return ResourceManager.GetString("Exchange_DME_CN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The second and final DME getter. The Exchange_eCBOT keys that follow resume the
        /// three-suffix pattern.
        /// </summary>
        internal static string Exchange_DME_EN {
            get {
                return ResourceManager.GetString("Exchange_DME_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// eCBOT begins with a lowercase e. The literal keeps that casing, since the lookup goes by
        /// this exact string.
        /// </summary>
        internal static string Exchange_eCBOT_CN {
            get {
                return ResourceManager.GetString("Exchange_eCBOT_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_eCBOT_CNH {
            get {
                return ResourceManager.GetString("Exchange_eCBOT_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_eCBOT_EN {
            get {
                return ResourceManager.GetString("Exchange_eCBOT_EN", resourceCulture);
            }
        }
        
        internal static string Exchange_HKEX_CN {
            get {
                return ResourceManager.GetString("Exchange_HKEX_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_HKEX_CNH {
            get {
                return ResourceManager.GetString("Exchange_HKEX_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_HKEX_EN {
            get {
                return ResourceManager.GetString("Exchange_HKEX_EN", resourceCulture);
            }
        }
        
        internal static string Exchange_ICE_CN {
            get {
                return ResourceManager.GetString("Exchange_ICE_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_ICE_CNH {
            get {
                return ResourceManager.GetString("Exchange_ICE_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_ICE_EN {
            get {
                return ResourceManager.GetString("Exchange_ICE_EN", resourceCulture);
            }
        }
        
        internal static string Exchange_KRX_CN {
            get {
                return ResourceManager.GetString("Exchange_KRX_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_KRX_CNH {
            get {
                return ResourceManager.GetString("Exchange_KRX_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_KRX_EN {
            get {
                return ResourceManager.GetString("Exchange_KRX_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Liffe is written in mixed case, unlike the all-capital stems around it, and its three
        /// literals keep it that way.
        /// </summary>
        internal static string Exchange_Liffe_CN {
            get {
                return ResourceManager.GetString("Exchange_Liffe_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_Liffe_CNH {
            get {
                return ResourceManager.GetString("Exchange_Liffe_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_Liffe_EN {
            get {
                return ResourceManager.GetString("Exchange_Liffe_EN", resourceCulture);
            }
        }
        
        internal static string Exchange_LME_CN {
            get {
                return ResourceManager.GetString("Exchange_LME_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_LME_CNH {
            get {
                return ResourceManager.GetString("Exchange_LME_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_LME_EN {
            get {
                return ResourceManager.GetString("Exchange_LME_EN", resourceCulture);
            }
        }
        
        internal static string Exchange_NYBOT_CN {
            get {
                return ResourceManager.GetString("Exchange_NYBOT_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_NYBOT_CNH {
            get {
                return ResourceManager.GetString("Exchange_NYBOT_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_NYBOT_EN {
            get {
                return ResourceManager.GetString("Exchange_NYBOT_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// self1 and self2 are two separate stems, each with three suffixes. The digit is part of
        /// the key.
        /// </summary>
        internal static string Exchange_self1_CN {
            get {
                return ResourceManager.GetString("Exchange_self1_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_self1_CNH {
            get {
                return ResourceManager.GetString("Exchange_self1_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_self1_EN {
            get {
                return ResourceManager.GetString("Exchange_self1_EN", resourceCulture);
            }
        }
        
        internal static string Exchange_self2_CN {
            get {
                return ResourceManager.GetString("Exchange_self2_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_self2_CNH {
            get {
                return ResourceManager.GetString("Exchange_self2_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_self2_EN {
            get {
                return ResourceManager.GetString("Exchange_self2_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// SFE and SHFE are distinct stems that differ by one letter, so their literals must not be
        /// swapped when adding or editing entries.
        /// </summary>
        internal static string Exchange_SFE_CN {
            get {
                return ResourceManager.GetString("Exchange_SFE_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_SFE_CNH {
            get {
                return ResourceManager.GetString("Exchange_SFE_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_SFE_EN {
            get {
                return ResourceManager.GetString("Exchange_SFE_EN", resourceCulture);
            }
        }
        
        internal static string Exchange_SGXQ_CN {
            get {
                return ResourceManager.GetString("Exchange_SGXQ_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_SGXQ_CNH {
            get {
                return ResourceManager.GetString("Exchange_SGXQ_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_SGXQ_EN {
            get {
                return ResourceManager.GetString("Exchange_SGXQ_EN", resourceCulture);
            }
        }
        
        internal static string Exchange_SHFE_CN {
            get {
                return ResourceManager.GetString("Exchange_SHFE_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_SHFE_CNH {
            get {
                return ResourceManager.GetString("Exchange_SHFE_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_SHFE_EN {
            get {
                return ResourceManager.GetString("Exchange_SHFE_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Strategy stem sits among the Exchange_ keys and follows the same three-suffix
        /// pattern.
        /// </summary>
        internal static string Exchange_Strategy_CN {
            get {
                return ResourceManager.GetString("Exchange_Strategy_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_Strategy_CNH {
            get {
                return ResourceManager.GetString("Exchange_Strategy_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_Strategy_EN {
            get {
                return ResourceManager.GetString("Exchange_Strategy_EN", resourceCulture);
            }
        }
        
        internal static string Exchange_TFEX_CN {
            get {
                return ResourceManager.GetString("Exchange_TFEX_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_TFEX_CNH {
            get {
                return ResourceManager.GetString("Exchange_TFEX_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_TFEX_EN {
            get {
                return ResourceManager.GetString("Exchange_TFEX_EN", resourceCulture);
            }
        }
        
        internal static string Exchange_TOCOM_CN {
            get {
                return ResourceManager.GetString("Exchange_TOCOM_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_TOCOM_CNH {
            get {
                return ResourceManager.GetString("Exchange_TOCOM_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_TOCOM_EN {
            get {
                return ResourceManager.GetString("Exchange_TOCOM_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// XEurex, the last Exchange_ stem, with its leading X kept in each literal.
        /// </summary>
        internal static string Exchange_XEurex_CN {
            get {
                return ResourceManager.GetString("Exchange_XEurex_CN", resourceCulture);
            }
        }
        
        internal static string Exchange_XEurex_CNH {
            get {
                return ResourceManager.GetString("Exchange_XEurex_CNH", resourceCulture);
            }
        }
        
        internal static string Exchange_XEurex_EN {
            get {
                return ResourceManager.GetString("Exchange_XEurex_EN", resourceCulture);
            }
        }
        
        /// <summary>
        /// FormAbout_butAbout appears with the _CN and _CNH suffixes, and these two getters close
        /// the class.
        /// </summary>
        internal static string FormAbout_butAbout_CN {
            get {
                return ResourceManager.GetString("FormAbout_butAbout_CN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last getter in the class, same shape as the rest: one GetString call with its key and
        /// resourceCulture, with the result returned unchanged.
        /// </summary>
        internal static string FormAbout_butAbout_CNH {
            get {
                return ResourceManager.GetString("FormAbout_butAbout_CNH", resourceCulture);
            }
        }
    }
}
