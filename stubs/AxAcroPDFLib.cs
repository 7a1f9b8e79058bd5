// Stand-in for Adobe Acrobat's reader ActiveX control (AxAcroPDFLib.AxAcroPDF). The reader is
// not here: the control takes the file it is given and shows nothing of it. Like the ActiveX
// control, it refuses LoadFile before the control has been created.
using System.Windows.Forms;

namespace AxAcroPDFLib
{
    public class AxAcroPDF : Control
    {
        public string src { get; set; }

        public void LoadFile(string fileName)
        {
            if (!IsHandleCreated)
            {
                throw new AxHost.InvalidActiveXStateException("LoadFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            src = fileName;
        }
    }
}
