/*
 * Holds one private field of the nested HandleData type, hidden from debugger views.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal partial struct Handle
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Handle.HandleData data;
}
