/*
 * Four int edges, left, top, right and bottom, held in one value type whose fields are hidden from
 * debugger windows.
 */
using System.Diagnostics;

internal struct IntRect
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Left;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Top;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Right;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Bottom;
}
