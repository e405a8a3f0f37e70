/// <summary>
/// Holds a handle, reserved pointer, active flag and three pointer-sized edge fields.
/// </summary>
internal struct NativeStreamState
{
    public NativeHandle4 Handle;
    public System.IntPtr Reserved;
    public bool IsActive;
    public System.IntPtr Left;
    public System.IntPtr Top;
    public System.IntPtr Right;
}
