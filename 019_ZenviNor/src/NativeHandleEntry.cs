/// <summary>
/// Interop record with fields kept in declared order at 4-byte packing, holding a serial record, an
/// id, a COM sink and a cookie.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
struct NativeHandleEntry
{
    public SerialRecord2 Record;

    public uint Id;

    /// <summary>
    /// Marshaled as a COM interface pointer rather than as a managed reference.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
    public IChangeNotifySink Instance;

    public uint Cookie;
}
