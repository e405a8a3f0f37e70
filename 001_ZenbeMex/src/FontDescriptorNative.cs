/*
 * Value record grouping five pointer-sized native values, a bold flag, a charset value and integer
 * size and weight, all hidden from the debugger. The size of the nint fields follows the process
 * bitness.
 */
using System.Diagnostics;

internal struct FontDescriptorNative
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsBold;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public jyv Charset;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint FaceName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Pen;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Size;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Weight;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Data;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Buffer;
}
