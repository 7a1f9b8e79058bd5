using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// The GUID and DispIds must match Excel's own interface, because calls are late-bound by
	/// dispatch id and TypeIdentifier lets this local copy stand in for the interop type.
	/// </summary>
	[Guid("00020854-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Border
	{
		[DispId(97)]
		object ColorIndex { get; set; }

		[DispId(119)]
		object LineStyle { get; set; }

		[DispId(120)]
		object Weight { get; set; }
	}

	[ComImport]
	[Guid("00020855-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Borders
	{
		/// <summary>
		/// DispId 0 is the default member, so indexing Borders calls Excel's default item.
		/// </summary>
		[IndexerName("_Default")]
		[DispId(0)]
		Border this[[In] XlBordersIndex Index] { get; }
	}

	[ComImport]
	[Guid("0002084D-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Font
	{
		[DispId(96)]
		object Bold { get; set; }

		[DispId(104)]
		object Size { get; set; }
	}
}
