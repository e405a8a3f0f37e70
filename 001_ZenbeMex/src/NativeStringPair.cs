/// <summary>
/// Sequential record of an int Kind followed by a cri Key and a cri Value, all hidden from debugger
/// views.
/// </summary>
internal struct NativeStringPair
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Kind;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public cri Key;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public cri Value;
}
