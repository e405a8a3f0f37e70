/// <summary>
/// Holds handle, edge, size, offset and depth fields with a closing visibility flag, in declaration
/// order.
/// </summary>
internal struct NativeDeviceState
{
    public NativeHandle4 Handle;
    public System.IntPtr Reserved;
    public bool IsActive;
    public System.IntPtr Left;
    public System.IntPtr Top;
    public System.IntPtr Right;
    public int Width;
    public int Height;
    public int OffsetX;
    public int OffsetY;
    public int Depth;
    public bool IsVisible;
}
