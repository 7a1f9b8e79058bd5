/*
 * Checks two parts of ActivityLibraryComFunction.Function. readFormControlText puts language texts
 * on a WinForms form's controls, looked up by the form name passed in. The ini readers return
 * sections and values. The language test sets the static Function.currrentLanguage to EN and then
 * CNH on one built form. The ini test writes a temporary file and deletes it in finally.
 */
using System.IO;
using System.Windows.Forms;
using ActivityLibraryComFunction;
using Xunit;

namespace CybeRa.Tests
{
    public class Lib001Tests
    {
        // A form laid out as the chart forms are: readFormControlText(this, GetType().Name) in the
        // constructor, keys Form_control_LANG, grid columns as Form_grid_column.
        static Form Build(out ToolStripMenuItem per, out ToolStripMenuItem pic, out Label label, out DataGridView grid)
        {
            Form form = new Form { Name = "MainForm", Text = "MainForm" };
            MenuStrip menu = new MenuStrip { Name = "menu" };
            per = new ToolStripMenuItem { Name = "ToolStripMenuPer", Text = "per" };
            pic = new ToolStripMenuItem { Name = "toolStripMenuPic", Text = "pic" };
            // pic sits inside per's drop-down, so a change to its text shows that nested menu
            // items are reached, not only top-level controls.
            per.DropDownItems.Add(pic);
            menu.Items.Add(per);
            label = new Label { Name = "lblNone", Text = "designer" };
            grid = new DataGridView { Name = "dataGridView_Market" };
            // The column's header starts as its own name, so any header change means a language
            // key was found for it.
            grid.Columns.Add("contractNo", "contractNo");
            form.Controls.Add(menu);
            form.Controls.Add(label);
            form.Controls.Add(grid);
            return form;
        }

        [Fact]
        public void LanguageTextsReachFormControls()
        {
            ToolStripMenuItem per, pic; Label label; DataGridView grid;
            Function.currrentLanguage = "EN";
            using (Form form = Build(out per, out pic, out label, out grid))
            {
                Function.readFormControlText(form, "MainForm");
                Assert.Equal("Personal Center", per.Text);
                Assert.Equal("Picture", pic.Text);
                // no key for the form itself or the label: designer text stays
                Assert.Equal("MainForm", form.Text);
                Assert.Equal("designer", label.Text);
                // the grid's key belongs to MarketGridForm, not to this form
                Assert.Equal("contractNo", grid.Columns[0].HeaderText);
                // Reading the grid alone under MarketGridForm applies a key that the MainForm pass
                // left alone, so lookups are scoped by the name passed in.
                Function.readFormControlText(grid, "MarketGridForm");
                Assert.Equal("Contract number", grid.Columns[0].HeaderText);

                // After the language switch, a second pass overwrites texts already set by the EN
                // pass.
                Function.currrentLanguage = "CNH";
                Function.readFormControlText(form, "MainForm");
                Assert.Equal("個人中心", per.Text);
            }
        }

        [Fact]
        public void IniValuesAreRead()
        {
            string file = Path.Combine(Path.GetTempPath(), "lib001_" + System.Guid.NewGuid().ToString("N") + ".ini");
            // The file has a ';' comment line, spaces around '=', a blank line between sections
            // and a value that itself holds '='.
            File.WriteAllText(file, "; picErrorLeve.ini\r\n[PIC]\r\nLeve = 5\r\n\r\n[FTPServer]\r\nIP=127.0.0.1\r\nUser=u=1\r\n");
            try
            {
                Assert.Equal(new[] { "PIC", "FTPServer" }, Function.GetSectionNames(file));
                // The section lookup ignores case and returns whole key=value lines in file order.
                Assert.Equal(new[] { "IP=127.0.0.1", "User=u=1" }, Function.GetSection("ftpserver", file));
                // The key lookup ignores case and trims the spaces around '='. It splits only at
                // the first '=', so the value u=1 comes back whole on the next line.
                Assert.Equal("5", Function.readValueFromIni(file, "PIC", "leve"));
                Assert.Equal("u=1", Function.readValueFromIni(file, "FTPServer", "User"));
                // A key that lives in another section is not found. Both a missing key and a
                // missing file give an empty string, and a missing file gives no section names
                // rather than an exception.
                Assert.Equal("", Function.readValueFromIni(file, "PIC", "IP"));
                Assert.Equal("", Function.readValueFromIni(file + ".none", "PIC", "Leve"));
                Assert.Empty(Function.GetSectionNames(file + ".none"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
