/*
 * Groups an int kind, two native handles, an nht field, width, height and a validity flag in one
 * value type, so each assignment yields an independent copy whose changes don't reach the
 * original.
 */
using System;
using System.Diagnostics;

internal struct RenderState
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Handle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nht Info;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Width;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public bool IsValid;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Height;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Context;
}
