/*
 * Pairs an int length with a native pointer in one value type, hidden from debugger variable
 * windows.
 */
using System;
using System.Diagnostics;

internal struct BufferInfo
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Length;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Pointer;
}
