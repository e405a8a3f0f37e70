/*
 * Value holder for two indices and a byte, all hidden from debugger views.
 */
using System.Diagnostics;

internal struct ScanState
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int GenerationIndex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int AssignIndex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte self;
}
