/*
 * Value record combining a shape's owner kind, native handles for brush, pen, font, image and
 * text, a fill flag, an integer box, rotation, opacity and a visibility flag.
 */
using System.Diagnostics;

internal struct ShapeStyleRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SegmentKind Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsFilled;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Brush;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Pen;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Font;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Image;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Text;
    /// <summary>
    /// Position and size are signed ints, so negative widths or heights can be stored and nothing
    /// here rejects them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Rotation;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Opacity;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsVisible;
}
