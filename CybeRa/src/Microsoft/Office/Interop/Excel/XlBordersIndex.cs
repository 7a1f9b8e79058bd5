// Added stand-in for Excel's interop enum XlBordersIndex; Excel itself is not here.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// The values must equal Excel's: the edge of a range that Borders[...] returns.
	/// </summary>
	[TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlBordersIndex")]
	public enum XlBordersIndex
	{
		xlEdgeLeft = 7,
		xlEdgeTop,
		xlEdgeBottom,
		xlEdgeRight
	}
}
