using CybeRa;
using Xunit;

namespace CybeRa.Tests
{
    // Inner account and the connections live in WPF classes (LoginInner,
    // CommunicationServer_CITT and TcpConnectionObj hold MainWindow) that do not load under Mono;
    // the PDF reader control is WinForms and does.
    public class AppInnerTests
    {
        // The Acrobat control refuses LoadFile until it has been created; the reader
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
