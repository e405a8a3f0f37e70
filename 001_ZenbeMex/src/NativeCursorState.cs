/// <summary>
/// Holds handle, edge, size, offset and depth fields, then int flags and a trailing pointer-sized
/// Extra field, in that order.
/// </summary>
internal struct NativeCursorState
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
	public System.IntPtr Bottom;
	public int Flags;
	public System.IntPtr Extra;
}
