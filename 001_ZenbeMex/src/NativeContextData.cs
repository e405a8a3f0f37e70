/*
 * Mutable struct of public fields: size, position and margins, pointer-sized handles and buffer
 * fields, brush and pen styles, font data and state flags. Every field is hidden from the
 * debugger's member view, and ToString hands the value to ObjectFormatter.Format instead. As a
 * value type, assignment copies all fields, so a change to a copy does not reach the original.
 */
using System.Diagnostics;

internal struct NativeContextData
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int top;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int marginLeft;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int marginTop;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint nativeHandle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint nativeContext;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int mode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public BrushStyle brushStyle;

    /// <summary>
    /// penStyle also uses the BrushStyle type.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public BrushStyle penStyle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int count;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint bufferPointer;

    /// <summary>
    /// bufferLength is pointer-sized like bufferPointer, not an int.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint bufferLength;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool isInitialized;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint cookie;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool isDirty;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FontInfo3 fontInfo;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint fontHandle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint clipPointer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint palettePointer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool isVisible;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint userData;

    public override string ToString()
    {
        return ObjectFormatter.Format(this);
    }
}
