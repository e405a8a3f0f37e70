/// <summary>
/// A 256-byte explicit block holding one long at offset 128; no field covers the other bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Size = 256)]
internal struct NativeBlockPadding
{
    [System.Runtime.InteropServices.FieldOffset(128)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal long Value;
}
