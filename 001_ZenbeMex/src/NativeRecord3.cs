/// <summary>
/// A sequentially laid-out class that carries one fixed-shape record to unmanaged code, with two
/// inline strings of 32 characters whose byte width follows the CharSet.Auto choice. The
/// constructor stores the marshaled size of the instance in the private recordSize, so each new
/// record states its own unmanaged size.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal sealed class NativeRecord3 {
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 32)]
    internal string ShortName;
    internal short Width;
    internal short Height;
    private short recordSize;
    internal short Depth;
    internal int Flags;
    internal ColorTable ColorTable;
    internal int OffsetX;
    internal int OffsetY;
    internal short Left;
    internal short Top;
    internal short Right;
    internal short Bottom;
    internal short Weight;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 32)]
    internal string FullName;
    internal short Style;
    internal int Length;
    internal int Offset;
    internal int Size;
    internal int Capacity;
    internal int Limit;
    internal int Base;
    internal int Step;
    internal int Mode;
    internal int Kind;
    internal int Code;
    internal int Tag;
    internal int Serial;
    internal int Checksum;
    /// <summary>
    /// Marshal.SizeOf measures the unmanaged layout, so adding, removing or reordering fields
    /// changes the stored size.
    /// </summary>
    internal NativeRecord3() {
        recordSize = (short)System.Runtime.InteropServices.Marshal.SizeOf((object)this);
    }
}
