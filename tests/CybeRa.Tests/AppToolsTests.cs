using System;
using System.IO;
using CybeRa.common;
using Xunit;

namespace CybeRa.Tests
{
    // Settings and tools through the CybeRa classes that load under Mono; the Excel link
    // is tested on ExcelLib's form in Lib005Tests. The tools' windows are WPF, and
    // common.Utils (the ini settings files) does not load either: its static tables read
    // Constants, which holds WPF brushes.
    public class AppToolsTests
    {
        static string Dir()
        {
            string d = Path.Combine(Path.GetTempPath(), "cybera_j5_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        // "Export personal settings" zips the config folder (ZipFloClass), "import" unzips
        // it over the config folder (UnZipFloClass), replacing files already there.
        [Fact]
        public void PersonalSettingsExportAndImport()
        {
            string config = Path.Combine(Dir(), "config") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Path.Combine(config, "strategy"));
            File.WriteAllText(Path.Combine(config, "xiadan.ini"), "[Normal]\nNormal_Price_Position=3");
            File.WriteAllText(Path.Combine(config, "strategy", "自选.txt"), "CL1408");
            string zip = Path.Combine(Dir(), "我的个性化设置.zip");
            new ZipFloClass().ZipFile(config, zip);

            string target = Path.Combine(Dir(), "config");
            Directory.CreateDirectory(target);
            File.WriteAllText(Path.Combine(target, "xiadan.ini"), "old old old old");
            new UnZipFloClass().unZipFile(zip, target);
            Assert.Equal("[Normal]\nNormal_Price_Position=3", File.ReadAllText(Path.Combine(target, "xiadan.ini")));
            Assert.Equal("CL1408", File.ReadAllText(Path.Combine(target, "strategy", "自选.txt")));
            Assert.Equal(2, Directory.GetFiles(target, "*", SearchOption.AllDirectories).Length);
        }
    }
}
