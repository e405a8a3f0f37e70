/// <summary>
/// A sequentially laid out, auto-charset record with fixed-length string fields for interop. The
/// constructor stores in the leading size field the marshaled size of the whole object, computed
/// from this layout, so that value changes whenever fields or SizeConst values change.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal sealed class DisplayAdapter
{
    internal DisplayAdapter()
    {
        size = (short)System.Runtime.InteropServices.Marshal.SizeOf(this);
    }

    private readonly int size;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 32)]
    internal string name;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 128)]
    internal string path;

    internal DeviceStateFlags info;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 128)]
    internal string description;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 128)]
    internal string comment;
}
