/*
 * Groups native handles, integer edges, double scale and offset factors and nested records into
 * one mutable value type whose fields are hidden from debugger variable windows. Because it is a
 * struct, assigning or passing it copies every field, including the inline Buffer and Extent
 * structs, so a change made to a copy leaves the original untouched.
 */
using System;
using System.Diagnostics;

internal struct DrawingContext2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Version;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Handle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public bool IsDirty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Owner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Flags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public cxa Matrix;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Brush;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Left;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Top;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Right;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Bottom;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Clip;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Pen;

	/// <summary>
	/// These four doubles keep fractional values that the int fields above cannot hold.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public double ScaleX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public double ScaleY;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public double OffsetX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public double OffsetY;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public gkf Transform;

	/// <summary>
	/// Stored inline as a BufferInfo value, so its Length and Pointer travel with every copy of
	/// this context.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public BufferInfo Buffer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public NativeCursorInfo Palette;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntRectangle Layer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntRect Extent;
}
