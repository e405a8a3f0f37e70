/// <summary>
/// Holds a handle, pointer-sized data and context fields, and byte-sized mode and kind values
/// around a NativeFlags style.
/// </summary>
internal struct NativeTextState
{
    public NativeHandle4 Handle;
    public System.IntPtr Reserved;
    public System.IntPtr Data;
    public System.IntPtr Context;
    public byte Mode;
    public NativeFlags Style;
    public byte Kind;
}
