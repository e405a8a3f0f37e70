/*
 * Lays a double and a ulong over the same eight bytes, so the static constructor can write a fixed
 * double and compare its raw bits with an expected pattern, storing the result in IsLittleEndian.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
internal struct DoubleBits
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static bool IsLittleEndian;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ulong bits;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double value;

	static DoubleBits()
	{
		DoubleBits probe;
		probe = default(DoubleBits);
		probe.value = 2.584282340946878E+43;
		// This check runs once, when the type is first used.
		IsLittleEndian = probe.bits == 5256416082139472972uL;
	}
}
