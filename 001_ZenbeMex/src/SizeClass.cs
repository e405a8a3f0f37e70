/*
 * Names three int sizes, 4, 11 and 22; default(SizeClass) is 0 and has no name.
 */
using System.Diagnostics;

internal enum SizeClass: int
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Size4 = 4,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Size11 = 11,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Size22 = 22
}
