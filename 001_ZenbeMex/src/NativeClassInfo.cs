/// <summary>
/// Describes a native class record for interop. As a struct without an explicit layout attribute,
/// its fields are marshaled in declaration order, so reordering them changes what native code
/// receives. The callback crosses as a function pointer, the class name as a string pointer, and
/// Size holds the marshaled byte size computed when the type is initialized.
/// </summary>
internal struct NativeClassInfo
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal gnl Style;

    /// <summary>
    /// A delegate marshaled as a function pointer is not kept alive by native code, so it must stay
    /// reachable on the managed side for as long as it may be called.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.FunctionPtr)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal NativeTransformCallback WindowProc;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int ClassExtra;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int WindowExtra;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Instance;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Icon;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Cursor;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Background;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint MenuName;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal string ClassName;

    /// <summary>
    /// Marshal.SizeOf measures the unmanaged layout, where WindowProc and ClassName become
    /// pointers, so this can differ from the managed size.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static int Size = System.Runtime.InteropServices.Marshal.SizeOf(default(NativeClassInfo));
}
