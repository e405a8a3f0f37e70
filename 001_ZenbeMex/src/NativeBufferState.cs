/// <summary>
/// Groups a NativeHandle4, pointer-sized edge fields and int size and offset fields into one value
/// type, laid out sequentially in declaration order.
/// </summary>
internal struct NativeBufferState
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
    /// <summary>
    /// Bottom comes after Depth rather than beside the other edges, and moving it would shift every
    /// later field offset.
    /// </summary>
    public System.IntPtr Bottom;
    public bool IsVisible;
}
