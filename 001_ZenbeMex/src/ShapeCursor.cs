/*
 * Pairs a Source field of type jy with an int Index in one value type.
 */
using System.Diagnostics;

internal struct ShapeCursor
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public jy Source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Index;
}
