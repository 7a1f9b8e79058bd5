// Stand-in for the Microsoft Office Excel interop assembly, for ExcelLib: only Excel's RTD interfaces,
// the server Excel loads (IRtdServer) and the callback the Excel link calls back through. Excel itself
// is not here.
using System;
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

	/// <summary>
	/// Excel's RTD server interface, as Excel's type library declares it: Excel calls it on the
	/// server named by a worksheet's =RTD(ProgId,,topic strings...).
	/// </summary>
	[ComImport]
	[Guid("EC0E6191-DB51-11D3-8F3E-00C04F3651B8")]
	public interface IRtdServer
	{
		[DispId(10)]
		int ServerStart([In, MarshalAs(UnmanagedType.Interface)] IRTDUpdateEvent CallbackObject);
		[DispId(11)]
		object ConnectData([In] int TopicID, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array Strings, [In, Out] ref bool GetNewValues);
		[DispId(12)]
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
		Array RefreshData([In, Out] ref int TopicCount);
		[DispId(13)]
		void DisconnectData([In] int TopicID);
		[DispId(14)]
		int Heartbeat();
		[DispId(15)]
		void ServerTerminate();
	}
}
