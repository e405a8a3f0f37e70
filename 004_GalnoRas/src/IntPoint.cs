/*
 * Mutable value type holding integer X and Y, both hidden from debugger views; each assignment
 * copies it.
 */
using System.Diagnostics;

internal struct IntPoint
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int X;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Y;
}
