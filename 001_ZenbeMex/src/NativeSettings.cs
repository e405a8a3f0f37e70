/*
 * Holds integer geometry and counters, a CellKind mode, a cun format, and raw pointers to a header
 * record, to ints and to a long. The pointer fields are declared unsafe, so any code that reads or
 * writes them must run in an unsafe context. The garbage collector does not track what these
 * pointers address, so that memory must stay unmanaged or pinned while they are used.
 */
using System.Diagnostics;

internal struct NativeSettings
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Depth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public CellKind Mode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Flags;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Length;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public cun Format;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe NativeHeaderRecord* Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Reserved;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe int* Pointer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe long* LongPointer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Index;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe int* Cursor;
}
