/*
 * A struct of four short fields and one ulong, all hidden from the debugger; GetPointerSize gives
 * 16 when is64Bit is true and 8 otherwise.
 */
using System.Diagnostics;

internal struct NativeHeader3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public short flags;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public short count;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ulong payload;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public short extra;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public short tail;

	public static int GetPointerSize(bool is64Bit)
	{
		if (is64Bit)
		{
			return 16;
		}
		return 8;
	}
}
