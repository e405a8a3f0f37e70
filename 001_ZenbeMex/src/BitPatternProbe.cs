/// <summary>
/// Computes IsLittleEndian once, in the static constructor: a fixed double is written into a field
/// that shares its eight bytes with a ulong, and the flag is true only if the ulong then equals one
/// fixed 64-bit pattern.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
internal struct BitPatternProbe {
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static bool IsLittleEndian;

	[System.Runtime.InteropServices.FieldOffset(0)]
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ulong bits;

	[System.Runtime.InteropServices.FieldOffset(0)]
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double value;

	static BitPatternProbe() {
		BitPatternProbe probe = default(BitPatternProbe);
		probe.value = 2.584282340946878E+43;
		IsLittleEndian = probe.bits == 5256416082139472972uL;
	}
}
