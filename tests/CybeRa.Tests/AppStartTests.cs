using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using CybeRa.common;
using Xunit;

namespace CybeRa.Tests
{
    // The start: WPF loads the page App.xaml's StartupUri names from CybeRa.g.resources, where the
    // build keeps each page as its lower-case path with .baml. App.xaml is read from the source tree
    // above the test assembly, since App itself needs WPF to load.
    public class AppStartTests
    {
        [Fact]
        public void StartupUriNamesABuiltPage()
        {
            string dir = System.AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "CybeRa", "src", "App.xaml")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            string startup = (string)XDocument.Load(Path.Combine(dir, "CybeRa", "src", "App.xaml")).Root.Attribute("StartupUri");
            using (ResourceReader reader = new ResourceReader(typeof(GateWatch).Assembly.GetManifestResourceStream("CybeRa.g.resources")))
            {
                Assert.Contains(startup.ToLowerInvariant().Replace(".xaml", ".baml"), reader.Cast<DictionaryEntry>().Select(e => (string)e.Key));
            }
        }

        // Each chart form's designer reads its wait image from the form's own resources
        // (ComponentResourceManager by the form's class name); with none the form cannot be made.
        [Fact]
        public void ChartFormsFindTheirWaitImage()
        {
            foreach (string form in new[] { "MarketPicForm", "MarketPicKlineForm", "MarketPicMinute" })
            {
                ResourceManager resources = new ResourceManager("ActivityLibraryMarket." + form, typeof(GateWatch).Assembly);
                Assert.IsType<System.Drawing.Bitmap>(resources.GetObject("lblWait.Image"));
            }
        }
    }
}
