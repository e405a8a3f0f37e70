/// <summary>
/// Two strings that each marshal as LPStr, crossing to native code as a pointer to a
/// null-terminated ANSI string converted from the managed UTF-16 text.
/// </summary>
internal struct StringPair {
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string FirstText;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string SecondText;
}
