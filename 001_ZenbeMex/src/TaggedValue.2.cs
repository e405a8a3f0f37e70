/*
 * Lays out a FieldTag header directly followed by a ValueSlot payload with 1-byte packing;
 * ElementSize caches the size SizeCalculator2 reports for this struct.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TaggedValue
{
	#region Public fields.

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FieldTag Header;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ValueSlot Payload;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly int ElementSize = SizeCalculator2<TaggedValue>.epxo();
	#endregion
};
