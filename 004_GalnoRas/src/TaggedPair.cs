/*
 * Mutable reference type holding two untyped objects and a long tag, all hidden from debugger
 * views.
 */
using System.Diagnostics;

internal sealed class TaggedPair
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal object First;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal object Second;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal long Tag;
}
