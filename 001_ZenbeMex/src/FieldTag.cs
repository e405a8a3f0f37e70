/*
 * Plain data record holding a Handle, an index and two native-sized values, all hidden from
 * debugger views.
 */
using System.Diagnostics;

internal struct FieldTag
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Handle Handle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Index;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal nint Address;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal nint Value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly int Size = SizeCalculator2<FieldTag>.GetSize();
}
