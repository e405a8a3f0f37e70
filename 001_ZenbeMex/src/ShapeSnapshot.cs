/*
 * Combines a jy Source, int width and height, a native handle and an inline BufferInfo, which is
 * copied along with every assignment of the struct.
 */
using System;
using System.Diagnostics;

internal struct ShapeSnapshot
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public jy Source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Width;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Height;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Handle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public BufferInfo Buffer;
}
