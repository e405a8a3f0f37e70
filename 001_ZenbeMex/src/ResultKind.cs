/*
 * Names four uint states, Idle 0 through Stopped 3, each hidden from debugger views; Idle is the
 * default value.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal enum ResultKind: uint
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Idle,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Active,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Paused,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Stopped
}
