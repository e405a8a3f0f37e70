/*
 * Plain value struct carrying an integer flag word and start and end native pointers, plus a
 * static version fixed at 2.
 */
using System;
using System.Diagnostics;

internal struct BufferHeader
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Flags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Start;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr End;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly int Version = 2;
}
