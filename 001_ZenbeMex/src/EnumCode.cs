/*
 * Four internal enum values, First through Fourth, each tagged DebuggerBrowsableState.Never for
 * debugger displays.
 */
using System.Diagnostics;

internal enum EnumCode
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	First,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Second,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Third,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Fourth
}
