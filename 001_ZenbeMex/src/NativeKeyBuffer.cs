/// <summary>
/// Holds a 4-byte copy of a KeySeed value in unmanaged memory, allocated in the constructor and
/// released by Dispose.
/// </summary>
internal struct NativeKeyBuffer : System.IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int Id;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int length;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private unsafe byte* buffer;
	public unsafe NativeKeyBuffer(int id, KeySeed seed)
	{
		Id = id;
		length = 4;
		buffer = (byte*)(void*)System.Runtime.InteropServices.Marshal.AllocHGlobal(length);
		for (int i = 0; i < length; i++)
		{
			// Least significant byte first: a seed of 0x0A0B0C0D is stored as 0D 0C 0B 0A.
			buffer[i] = (byte)((int)seed >>> i * 8);
		}
	}
	/// <summary>
	/// Copies of this struct share one pointer, so only one of them may be disposed.
	/// </summary>
	public unsafe void Dispose()
	{
		System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr((void*)buffer));
	}
}
