/// <summary>
/// Value record bundling a SegmentKind owner with pointer-sized Instance, Background, Cursor, Icon
/// and SmallIcon values, int Style, ClassExtra, WindowExtra, MenuId and Atom, and the IsValid and
/// IsUnicode flags. Declaration order sets the marshaled layout, so moving a field changes every
/// later offset.
/// </summary>
internal struct NativeWindowClass2 {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public SegmentKind Owner;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Instance;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsValid;
    /// <summary>
    /// Background, Cursor and Icon are nint and resize with the process, 4 bytes on 32-bit and 8 on
    /// 64-bit, while the int fields below stay 4 bytes.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Background;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Cursor;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Icon;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Style;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int ClassExtra;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int WindowExtra;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int MenuId;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Atom;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint SmallIcon;
    /// <summary>
    /// IsUnicode, like IsValid, is a bool, which default marshaling sends as a 4-byte BOOL.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsUnicode;
}
