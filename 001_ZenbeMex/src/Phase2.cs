/*
 * Names the byte values 1 through 5 as First to Fifth, each hidden from debugger views.
 */
using System.Diagnostics;

internal enum Phase2: byte
{
	/// <summary>
	/// Starting at 1 leaves 0, the byte default, without a name.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	First = 1,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Second,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Third,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Fourth,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Fifth
}
