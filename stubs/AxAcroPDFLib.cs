// Stand-in for Adobe Acrobat's reader ActiveX control (AxAcroPDFLib.AxAcroPDF). The reader is
// not here: the control takes the file it is given and shows nothing of it.
using System.Windows.Forms;

namespace AxAcroPDFLib
{
    public class AxAcroPDF : Control
    {
        private string src = "";

        public void LoadFile(string fileName)
        {
            src = fileName;
        }
    }
}
