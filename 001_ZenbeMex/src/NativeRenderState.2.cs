/*
 * Carries drawing state in one value type: an owner reference; context, device, surface, clip,
 * transform, buffer and data handles; color, brush, pen, font, image, path and text references;
 * and size, count, mode, opacity, flags and enabled values. Every field is hidden from debugger
 * views.
 */
using System.Diagnostics;

/// <summary>
/// Assigning or passing this struct by value copies every field, so changing Width or Flags on a
/// copy leaves the original unchanged, and nint handles are copied as plain numbers.
/// </summary>
internal struct NativeRenderState
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ContextRef Owner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint ContextHandle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint DeviceHandle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint SurfaceHandle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Flags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ColorRef Color;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public BrushRef Brush;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public PenRef Pen;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FontRef Font;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ImageRef Image;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public PathRef Path;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint ClipHandle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint TransformHandle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Width;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Height;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint BufferHandle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public StringRef Text;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public bool Enabled;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Count;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Mode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint DataHandle;

	/// <summary>
	/// Opacity is held as an int, while State is a byte and so holds only 0 to 255.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Opacity;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public byte State;
}
