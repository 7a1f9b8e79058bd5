// Stand-in for the Microsoft Office Excel interop assembly, for ExcelLib: only Excel's RTD callback
// interface, which the Excel link calls back through. Excel itself is not here.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// Excel's RTD callback interface, declared here instead of referencing the Excel interop
	/// assembly. The GUID and DispId must match Excel's own interface; UpdateNotify is its first
	/// method, so only it is declared. No TypeIdentifier: the RTD server and tests implement it.
	/// </summary>
	[ComImport]
	[Guid("A43788C1-D91B-11D3-8F39-00C04F3651B8")]
	public interface IRTDUpdateEvent
	{
		[DispId(10)]
		void UpdateNotify();
	}
}
