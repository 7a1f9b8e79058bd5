// Added stand-in for Excel's interop enum XlFixedFormatType; Excel itself is not here.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	[TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlFixedFormatType")]
	public enum XlFixedFormatType
	{
		xlTypePDF,
		xlTypeXPS
	}
}
