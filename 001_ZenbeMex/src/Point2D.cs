/*
 * Pair of float coordinates, X and Y, in one value type.
 */
using System.Diagnostics;

internal struct Point2D
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float X;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float Y;
}
