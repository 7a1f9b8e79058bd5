using CybeRa;
using Xunit;

namespace CybeRa.Tests
{
    // Inner account (job 3) and the connections (job 2) live in WPF classes (LoginInner,
    // CommunicationServer_CITT and TcpConnectionObj hold MainWindow) that do not load under Mono;
    // the PDF reader control (job 15) is WinForms and does.
    public class AppInnerTests
    {
        // Job 15: the Acrobat control refuses LoadFile until it has been created; the reader
        // control opens its file once it is created, as WindowsFormsHost creates it.
        [Fact]
        public void PdfReaderLoadsFileOnceCreated()
        {
            AdobeReaderControl ctl = new AdobeReaderControl("CU.PDF");
            ctl.CreateControl();
            Assert.Equal("CU.PDF", ((AxAcroPDFLib.AxAcroPDF)ctl.Controls[0]).src);
        }
    }
}
