// Border, Borders and Font are the program's own embedded Excel interop types; the rest of this
// file (Interior to Range) was added as a stand-in for the Excel interop types the exports use.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// Dispatch-only interface: each member is invoked through IDispatch by its DispId, and the
	/// properties are typed object because Excel exchanges them as VARIANTs, so callers may assign
	/// boxed numbers or Excel constants.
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
		/// IndexerName "_Default" together with DispId 0 binds this C# indexer to the collection's
		/// default member, so indexing with an XlBordersIndex value selects one edge of the range.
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

	[ComImport]
	[Guid("00020870-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Interior
	{
		[DispId(97)]
		object ColorIndex { get; set; }
	}

	/// <summary>
	/// Excel's coclass (CLSID 00024500): "new Application()" creates it through COM, as
	/// Activator.CreateInstance(Type.GetTypeFromCLSID(...)) does elsewhere; without Excel it throws.
	/// </summary>
	[ComImport]
	[Guid("00024500-0000-0000-C000-000000000046")]
	public class ApplicationClass
	{
	}

	[ComImport]
	[Guid("000208D5-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[CoClass(typeof(ApplicationClass))]
	[TypeIdentifier]
	public interface Application
	{
		[DispId(572)]
		Workbooks Workbooks { get; }

		/// <summary>
		/// Setting DisplayAlerts to false makes Excel take default answers instead of showing
		/// prompts, so an unattended, invisible instance does not wait on a dialog.
		/// </summary>
		[DispId(343)]
		bool DisplayAlerts { get; set; }

		[DispId(930)]
		bool AlertBeforeOverwriting { get; set; }

		[DispId(558)]
		bool Visible { get; set; }

		[DispId(302)]
		void Quit();
	}

	[ComImport]
	[Guid("000208DB-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Workbooks
	{
		[DispId(181)]
		Workbook Add([In] object Template);

		/// <summary>
		/// All fifteen Excel parameters are positional here; any that are not wanted can be passed
		/// as Type.Missing so Excel applies its own default.
		/// </summary>
		[DispId(1923)]
		Workbook Open([In] string Filename, [In] object UpdateLinks, [In] object ReadOnly, [In] object Format, [In] object Password, [In] object WriteResPassword, [In] object IgnoreReadOnlyRecommended, [In] object Origin, [In] object Delimiter, [In] object Editable, [In] object Notify, [In] object Converter, [In] object AddToMru, [In] object Local, [In] object CorruptLoad);
	}

	/// <summary>
	/// ExportAsFixedFormat has no DispId here: a dispatch call without one is bound by name.
	/// </summary>
	[ComImport]
	[Guid("000208DA-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface _Workbook
	{
		[DispId(494)]
		Sheets Worksheets { get; }

		/// <summary>
		/// AccessMode is the one parameter typed as an enum rather than object, so it cannot be
		/// omitted with Type.Missing and needs an actual XlSaveAsAccessMode value.
		/// </summary>
		[DispId(1925)]
		void SaveAs([In] object Filename, [In] object FileFormat, [In] object Password, [In] object WriteResPassword, [In] object ReadOnlyRecommended, [In] object CreateBackup, [In] XlSaveAsAccessMode AccessMode, [In] object ConflictResolution, [In] object AddToMru, [In] object TextCodepage, [In] object TextVisualLayout, [In] object Local);

		[DispId(277)]
		void Close([In] object SaveChanges, [In] object Filename, [In] object RouteWorkbook);

		/// <summary>
		/// The last four parameters are marked Optional, so C# calls may stop after
		/// IgnorePrintAreas; the first five must always be supplied.
		/// </summary>
		void ExportAsFixedFormat([In] XlFixedFormatType Type, [In] object Filename, [In] object Quality, [In] object IncludeDocProperties, [In] object IgnorePrintAreas, [Optional][In] object From, [Optional][In] object To, [Optional][In] object OpenAfterPublish, [Optional][In] object FixedFormatExtClassPtr);
	}

	/// <summary>
	/// Carries the same GUID as _Workbook and adds nothing, so a Workbook returned by Add or Open
	/// is used through _Workbook's members.
	/// </summary>
	[ComImport]
	[Guid("000208DA-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Workbook : _Workbook
	{
	}

	[ComImport]
	[Guid("000208D7-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Sheets
	{
		/// <summary>
		/// Takes either a 1-based position or a sheet name and returns a plain object, which has to
		/// be cast to Worksheet before its members can be used.
		/// </summary>
		[IndexerName("_Default")]
		[DispId(0)]
		object this[[In] object Index] { get; }
	}

	[ComImport]
	[Guid("000208D8-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Worksheet
	{
		[DispId(110)]
		string Name { get; set; }

		[DispId(998)]
		PageSetup PageSetup { get; }

		[DispId(1377)]
		Shapes Shapes { get; }

		/// <summary>
		/// Excel's parameterized Range property, called as a method.
		/// </summary>
		[DispId(197)]
		Range get_Range([In] object Cell1, [In] object Cell2);
	}

	/// <summary>
	/// The members have no DispId here: a dispatch call without one is bound by name.
	/// </summary>
	[ComImport]
	[Guid("000208B4-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface PageSetup
	{
		string PrintArea { get; set; }

		/// <summary>
		/// Zoom is object because Excel accepts either a percentage or false, and false means the
		/// page-fit settings decide the scale.
		/// </summary>
		object Zoom { get; set; }

		/// <summary>
		/// Takes an A1-style row reference such as "$1:$2" to repeat those rows at the top of each
		/// printed page.
		/// </summary>
		string PrintTitleRows { get; set; }

		string CenterFooter { get; set; }

		string LeftFooter { get; set; }

		string RightFooter { get; set; }
	}

	[ComImport]
	[Guid("0002443A-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Shapes
	{
		/// <summary>
		/// Left, Top, Width and Height are in points, the unit that Range.Left and Range.Top
		/// report, so a picture can be placed at a cell's top-left corner.
		/// </summary>
		[DispId(1723)]
		object AddPicture([In] string Filename, [In] Microsoft.Office.Core.MsoTriState LinkToFile, [In] Microsoft.Office.Core.MsoTriState SaveWithDocument, [In] float Left, [In] float Top, [In] float Width, [In] float Height);
	}

	[ComImport]
	[Guid("00020846-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Range
	{
		[DispId(127)]
		object Left { get; }

		[DispId(126)]
		object Top { get; }

		[DispId(435)]
		Borders Borders { get; }

		[DispId(146)]
		Font Font { get; }

		[DispId(129)]
		Interior Interior { get; }

		[DispId(235)]
		object Select();

		/// <summary>
		/// Value2 skips Excel's Currency and Date conversion, so dates are read and written as
		/// serial numbers.
		/// </summary>
		[DispId(1388)]
		object Value2 { get; set; }

		[DispId(564)]
		void Merge([Optional][In] object Across);

		[DispId(136)]
		object HorizontalAlignment { get; set; }

		/// <summary>
		/// Assigning "@" formats cells as text, so later values are kept as typed instead of being
		/// converted to numbers or dates.
		/// </summary>
		[DispId(193)]
		object NumberFormat { get; set; }

		[DispId(276)]
		object WrapText { get; set; }
	}
}
