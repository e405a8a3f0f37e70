/// <summary>
/// Holds a handle, reserved pointer, active and visible flags, three edge pointers and int flags.
/// </summary>
internal struct NativeLayoutState
{
	public NativeHandle4 Handle;
	public System.IntPtr Reserved;
	public bool IsActive;
	public System.IntPtr Left;
	public System.IntPtr Top;
	public System.IntPtr Right;
	public bool IsVisible;
	public int Flags;
}
