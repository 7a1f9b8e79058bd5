/*
 * Office's tri-state enumeration, embedded as a local COM type that is matched by its type library
 * GUID and name.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
	[TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
	public enum MsoTriState
	{
		msoTrue = -1,
		msoFalse,
		msoCTrue,
		msoTriStateToggle = -3,
		msoTriStateMixed = -2
	}
}
