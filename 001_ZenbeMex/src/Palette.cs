using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Default sequential layout totals 64 bytes: 10 bytes of leading fields, the 34-byte reserve at
/// offset 10, then ten ushorts from offset 44. Adding, reordering or resizing a field shifts every
/// later offset.
/// </summary>
internal struct Palette
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public short SignedValue1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public short SignedValue2;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value2;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value3;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Palette.PaletteReserve Reserved;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value4;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value5;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value6;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value7;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value8;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value9;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value10;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value11;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value12;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ushort Value13;

	[UnsafeValueType]
	[StructLayout(LayoutKind.Sequential, Size = 34)]
	public struct PaletteReserve
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public ushort Element;
	}
}
