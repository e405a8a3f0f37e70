/// <summary>
/// Combines handle, edge, size and offset fields with embedded layout and style info, lock and
/// dirty flags and an int version, all laid out in declaration order.
/// </summary>
internal struct NativeContextState
{
	public NativeHandle4 Handle;
	public System.IntPtr Reserved;
	public bool IsActive;
	public System.IntPtr Left;
	public System.IntPtr Top;
	public System.IntPtr Right;
	public System.IntPtr Bottom;
	public System.IntPtr Extra;
	public int Width;
	public int Height;
	public int OffsetX;
	public int OffsetY;
	/// <summary>
	/// LayoutInfo and StyleInfo are embedded by value, so their full sizes add to this struct and
	/// shift the fields that follow.
	/// </summary>
	public NativeLayoutInfo LayoutInfo;
	public NativeStyleInfo StyleInfo;
	public bool IsLocked;
	public bool IsDirty;
	public int Version;
}
