/*
 * Shared UI and configuration helpers. The language functions build resource keys from a form
 * name, a control name and the static currrentLanguage suffix, look them up in PicStrImage, and
 * readFormControlText walks a control tree applying any text it finds. The INI readers parse files
 * line by line with Encoding.Default, and readValueFromIni is built on GetSection.
 * DrawWindowsColseItem paints custom caption buttons and remembers the button mask per control;
 * CloseWindows must be called after it for the same control, because it hit-tests against that
 * remembered mask using the same layout routine, getButtonRects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using ActivityLibraryComFunction.ImageLanguage;

namespace ActivityLibraryComFunction
{
    /// <summary>
    /// 公共函数：界面文字（多语言）、ini配置读取、窗口按钮
    /// </summary>
    public class Function
    {
        /// <summary>
        /// 当前语言（CN 简体，CNH 繁体，EN 英文），即资源键的后缀；readFormControlText 按它取文字
        /// </summary>
        public static string currrentLanguage;

        // 每个窗口最近一次画出的按钮标志，CloseWindows 按它判断点中的按钮
        private static ConditionalWeakTable<Control, string> formButtons = new ConditionalWeakTable<Control, string>();

        #region 多语言
        /// <summary>
        /// 系统界面语言对应的语言后缀：简体中文 CN，其他中文 CNH，其余 EN
        /// </summary>
        public static string getLanguage()
        {
            // Examples: zh-CN, zh-SG and zh-Hans give CN; zh-TW, zh-HK or zh-Hant give CNH; any
            // non-Chinese culture such as en-US or fr-FR gives EN.
            string name = CultureInfo.CurrentUICulture.Name;
            if (name.StartsWith("zh"))
            {
                return (name == "zh-CN" || name == "zh-SG" || name == "zh-Hans") ? "CN" : "CNH";
            }
            return "EN";
        }

        /// <summary>
        /// 取资源文字，键为 formName_key_language（formName 为空时为 key_language）。
        /// 找不到时返回 null；有 args 时按 {0}、{1}... 填入。
        /// </summary>
        public static string getStrValueFromResx(string language, string key, string formName, string[] args = null)
        {
            try
            {
                // Example: formName frmMain, key btnOk and language EN look up frmMain_btnOk_EN.
                string name = string.IsNullOrEmpty(formName) ? key : formName + "_" + key;
                string ret = PicStrImage.ResourceManager.GetString(name + "_" + language);
                // The string[] is passed as the params object[] of string.Format, so args[0] fills
                // {0}; a placeholder beyond args.Length throws FormatException, which the catch
                // turns into null.
                if (ret != null && args != null && args.Length > 0)
                {
                    ret = string.Format(ret, args);
                }
                return ret;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// 按当前语言设置窗口及其控件的文字。键为 窗口名_控件名，
        /// 表格列为 窗口名_表格名_列名，TabPage 为 窗口名_Tab控件名_TabPage名，菜单项为 窗口名_菜单项名。
        /// 没有文字的控件保留设计时的文字。
        /// </summary>
        public static void readFormControlText(Control form, string formName)
        {
            try
            {
                // A TabPage is keyed by its TabControl's name plus its own, so its full key
                // becomes formName_TabControl_TabPage. The top control itself is also looked up,
                // e.g. a form named frmMain with formName frmMain uses frmMain_frmMain_CN.
                string name = form.Parent is TabControl ? form.Parent.Name + "_" + form.Name : form.Name;
                string text = getStrValueFromResx(currrentLanguage, name, formName);
                if (!string.IsNullOrEmpty(text))
                {
                    form.Text = text;
                }
                if (form is DataGridView)
                {
                    foreach (DataGridViewColumn column in ((DataGridView)form).Columns)
                    {
                        // Column keys use the grid's own name, not its parent's.
                        text = getStrValueFromResx(currrentLanguage, form.Name + "_" + column.Name, formName);
                        if (!string.IsNullOrEmpty(text))
                        {
                            column.HeaderText = text;
                        }
                    }
                }
                if (form is ToolStrip)
                {
                    readItemText(((ToolStrip)form).Items, formName);
                }
                // Context menus are only reached through the control that owns them, so a menu not
                // attached to any control in this tree is not translated.
                if (form.ContextMenuStrip != null)
                {
                    readItemText(form.ContextMenuStrip.Items, formName);
                }
                // Each child call has its own try, so an exception in one child's subtree does not
                // stop its siblings; it only cuts short the remaining steps for the control where
                // it occurs.
                foreach (Control c in form.Controls)
                {
                    readFormControlText(c, formName);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        // 菜单项及其下级菜单的文字
        private static void readItemText(ToolStripItemCollection items, string formName)
        {
            foreach (ToolStripItem item in items)
            {
                // Menu items are keyed by item name only, with no parent menu prefix;
                // ToolStripMenuItem is a ToolStripDropDownItem, so sub-menus are walked
                // recursively.
                string text = getStrValueFromResx(currrentLanguage, item.Name, formName);
                if (!string.IsNullOrEmpty(text))
                {
                    item.Text = text;
                }
                if (item is ToolStripDropDownItem)
                {
                    readItemText(((ToolStripDropDownItem)item).DropDownItems, formName);
                }
            }
        }
        #endregion

        #region 配置文件
        /// <summary>
        /// 程序当前目录（不带结尾的分隔符）
        /// </summary>
        public static string getCurrentDir()
        {
            return CommonClassLib.CommonFunction.getCurrentDir();
        }

        /// <summary>
        /// ini文件中所有节的名称
        /// </summary>
        public static List<string> GetSectionNames(string fileName)
        {
            List<string> sections = new List<string>();
            try
            {
                // A missing or unreadable file is caught and yields an empty list; a section name
                // that appears twice is listed twice.
                foreach (string line in File.ReadAllLines(fileName, Encoding.Default))
                {
                    string temp = line.Trim();
                    if (temp.StartsWith("[") && temp.EndsWith("]"))
                    {
                        sections.Add(temp.Substring(1, temp.Length - 2).Trim());
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return sections;
        }

        /// <summary>
        /// ini文件中一个节的所有 key=value 行（节名不分大小写，空行和 ; 注释跳过）
        /// </summary>
        public static List<string> GetSection(string section, string fileName)
        {
            List<string> keys = new List<string>();
            try
            {
                // current stays null until the first header, so lines above any header never
                // match. If the same section appears more than once, lines from every occurrence
                // are collected; returned lines are trimmed. A null section throws inside the try
                // and gives an empty list.
                string current = null;
                foreach (string line in File.ReadAllLines(fileName, Encoding.Default))
                {
                    string temp = line.Trim();
                    if (temp.StartsWith("[") && temp.EndsWith("]"))
                    {
                        current = temp.Substring(1, temp.Length - 2).Trim();
                    }
                    else if (temp.Length > 0 && !temp.StartsWith(";") && section.Equals(current, StringComparison.OrdinalIgnoreCase))
                    {
                        keys.Add(temp);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return keys;
        }

        /// <summary>
        /// 读ini文件的值（键名不分大小写）；文件、节或键不存在时返回 ""
        /// </summary>
        public static string readValueFromIni(string fileName, string section, string key)
        {
            // The first matching key wins, and both sides of = are trimmed: ' Port = 8080 ' under
            // key port returns 8080. Lines starting with = are skipped because index must be
            // positive.
            foreach (string line in GetSection(section, fileName))
            {
                int index = line.IndexOf('=');
                if (index > 0 && line.Substring(0, index).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(index + 1).Trim();
                }
            }
            return "";
        }

        /// <summary>
        /// "名称=值" 中的值；没有 = 时返回 ""
        /// </summary>
        public static string myGetValue(string content)
        {
            // Splits at the first =, so a=b=c gives b=c; the value is not trimmed.
            int index = content.IndexOf('=');
            return index < 0 ? "" : content.Substring(index + 1);
        }

        /// <summary>
        /// 字符串转 decimal，不是数字时为 0
        /// </summary>
        public static decimal getDecimal(string value)
        {
            decimal ret;
            // Invariant culture with NumberStyles.Float accepts a sign, a dot decimal point, an
            // exponent and surrounding spaces but no thousands separators: 1.5e2 gives 150, while
            // 1,234, 1,5 and null give 0.
            if (decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out ret))
            {
                return ret;
            }
            return 0;
        }
        #endregion

        #region 窗口按钮
        /// <summary>
        /// 在窗口右上角画按钮。formButton 每位一个按钮，1 显示 0 不显示：
        /// 第1位最小化，第2位还原，第3位最大化，第4位关闭；从右向左排列，每个 closeSize 见方，间隔2。
        /// </summary>
        public static void DrawWindowsColseItem(Control form, Graphics g, string formButton, int closeSize)
        {
            try
            {
                // ConditionalWeakTable.Add throws for an existing key, so the old mask is removed
                // first; entries do not keep the control alive.
                formButtons.Remove(form);
                formButtons.Add(form, formButton);
                using (Pen pen = new Pen(form.ForeColor))
                {
                    foreach (KeyValuePair<int, Rectangle> item in getButtonRects(form, formButton, closeSize))
                    {
                        Rectangle r = item.Value;
                        g.DrawRectangle(pen, r);
                        // Each glyph is drawn 2 pixels inside its frame: 0 minimise is a bottom
                        // line, 1 restore is two offset boxes, 2 maximise is a box, 3 close is an
                        // X; bit positions beyond 3 get only the frame.
                        r.Inflate(-2, -2);
                        if (item.Key == 0)
                        {
                            g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
                        }
                        else if (item.Key == 1)
                        {
                            g.DrawRectangle(pen, r.Left, r.Top + 2, r.Width - 2, r.Height - 2);
                            g.DrawLine(pen, r.Left + 2, r.Top, r.Right, r.Top);
                        }
                        else if (item.Key == 2)
                        {
                            g.DrawRectangle(pen, r);
                        }
                        else if (item.Key == 3)
                        {
                            g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                            g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// 鼠标点中 DrawWindowsColseItem 画出的按钮时返回 1 最小化，2 还原，3 最大化，4 关闭（关闭时同时关闭窗口）；
        /// 没点中返回 -1
        /// </summary>
        public static int CloseWindows(Control form, MouseEventArgs e, int closeSize)
        {
            try
            {
                string formButton;
                // A control never passed to DrawWindowsColseItem has no stored mask and gets -1.
                if (formButtons.TryGetValue(form, out formButton))
                {
                    foreach (KeyValuePair<int, Rectangle> item in getButtonRects(form, formButton, closeSize))
                    {
                        if (item.Value.Contains(e.Location))
                        {
                            // Only bit 3 (close) acts here, and only when the control is a Form;
                            // the caller handles the other returned codes.
                            if (item.Key == 3 && form is Form)
                            {
                                ((Form)form).Close();
                            }
                            // Bit index 0 to 3 maps to return code 1 to 4.
                            return item.Key + 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return -1;
        }

        // 显示的按钮（位序号）及其位置，从右上角向左
        private static Dictionary<int, Rectangle> getButtonRects(Control form, string formButton, int closeSize)
        {
            Dictionary<int, Rectangle> rects = new Dictionary<int, Rectangle>();
            // Slots are laid out right to left, starting 2 pixels from the right edge and 2 from
            // the top. Example: mask 1011, closeSize 16, client width 200: close at x 182,
            // maximise at 164, bit 1 skipped, minimise at 146.
            int x = form.ClientSize.Width - closeSize - 2;
            for (int i = formButton.Length - 1; i >= 0; i--)
            {
                if (formButton[i] == '1')
                {
                    rects.Add(i, new Rectangle(x, 2, closeSize, closeSize));
                    x -= closeSize + 2;
                }
            }
            return rects;
        }

        /// <summary>
        /// 最大化显示的窗口关闭时，重新显示父控件中被它遮住的控件
        /// </summary>
        public static void MaxControlUpForm(Control form)
        {
            if (form.Parent != null)
            {
                // Every sibling is made visible, including any that were hidden for another
                // reason; the closing control itself is left as it is.
                foreach (Control c in form.Parent.Controls)
                {
                    if (c != form)
                    {
                        c.Visible = true;
                    }
                }
            }
        }
        #endregion
    }
}
