using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CommonClassLib;
using CybeRa.common;
using ExcelLib;
using Xunit;

namespace CybeRa.Tests
{
    // Settings and tools (job 14) and the Excel link (job 15) through the 007 classes that load
    // under Mono. The windows of jobs 13-15 are WPF, and common.Utils (the ini settings files)
    // does not load either: its static tables read Constants, which holds WPF brushes.
    public class AppToolsTests
    {
        static string Dir()
        {
            string d = Path.Combine(Path.GetTempPath(), "cybera_j5_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        // Job 14: "export personal settings" zips the config folder (ZipFloClass), "import" unzips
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

        class Excel : FormExceSendReceive
        {
            public void Receive(string text)
            {
                ExcelLib.SendReceive.COPYDATASTRUCT cds = new ExcelLib.SendReceive.COPYDATASTRUCT();
                cds.dwData = (IntPtr)100;
                cds.lpData = text;
                IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
                try
                {
                    Marshal.StructureToPtr(cds, p, false);
                    Message m = Message.Create(IntPtr.Zero, ExcelLib.SendReceive.WM_COPYDATA, IntPtr.Zero, p);
                    DefWndProc(ref m);
                }
                finally
                {
                    Marshal.DestroyStructure(p, typeof(ExcelLib.SendReceive.COPYDATASTRUCT));
                    Marshal.FreeHGlobal(p);
                }
            }
        }

        // Job 15: what 007 sends to Excel (StockInfo's MARKET01 quote, MainWindow's
        // doExcelRequestError / doExcelRequestSuccess replies) is read by 005's form.
        [Fact]
        public void ClientRecordsAreReadByExcel()
        {
            using (Excel form = new Excel())
            {
                MarketInfo quote = new MarketInfo();
                quote.exchangeCode = "CME"; quote.code = "J5_6E1509"; quote.currPrice = "1.125";
                quote.salePrice5 = "1.13"; quote.type = "Z";
                form.Receive(CommandCode.MARKET01 + "@" + quote.MyToString());
                InfoMarket got = ExcelValue.marketInfo[ExcelValue.changeIndex - 1];
                Assert.Equal(new[] { "CME", "J5_6E1509", "1.125", "1.13", "Z" },
                    new[] { got.exchangeCode, got.code, got.currPrice, got.salePrice5, got.type });

                form.Receive(ErrorCode.ERR_COMMON_0002 + "@" + "接收的excel行情请求数据合约不正确！");
                Assert.Equal("接收的excel行情请求数据合约不正确！", ExcelValue.errorContent);
                form.Receive(ErrorCode.SUCCESS + "@" + "下单成功");
                Assert.Equal("下单成功", ExcelValue.errorContent);
            }
        }
    }
}
