/// <summary>
/// Holds native system information fields; the static constructor fills the shared Reference copy
/// once, through NativeMethods.GetSystemInfo, before the type is first used.
/// </summary>
internal struct NativeStructure
{
    public static readonly NativeStructure Reference;
    public OwnerHandle Owner;
    public uint Capacity;
    public System.IntPtr Address;
    public System.IntPtr ByteLength;
    public System.IntPtr Mask;
    public uint ItemCount;
    public uint Kind;
    public uint Stride;
    public ushort Level;
    public ushort Channels;

    static NativeStructure()
    {
        NativeMethods.GetSystemInfo(out Reference);
    }
}
