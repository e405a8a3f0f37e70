/*
 * Writes a fixed double into a field that shares offset zero with a ulong. ByteOrderMatches is
 * then set to whether the shared bits equal a fixed constant. This runs once, in the static
 * constructor, before the type is first used.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
internal struct ByteOrderProbe
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static bool ByteOrderMatches;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double value;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ulong bits;

	static ByteOrderProbe()
	{
		ByteOrderProbe probe = default(ByteOrderProbe);
		probe.value = 2.584282340946878E+43;
		ByteOrderMatches = probe.bits == 5256416082139472972uL;
	}
}
