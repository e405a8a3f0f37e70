/*
 * Names five uint constants with explicit values, each hidden from debugger views; every value is
 * below int.MaxValue, so each also converts to int unchanged.
 */
using System.Diagnostics;

internal enum TagKind2: uint
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Mflt = 1835428980u,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Matf = 1835103334u,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Clut = 1668052340u,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	BRalnono = 1648444243u,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	ERalnono = 1698775891u
}
