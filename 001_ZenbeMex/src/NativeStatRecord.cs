/// <summary>
/// Struct with seven int fields, an embedded NativeHeaderRecord and a final int, all stored inline
/// as one value.
/// </summary>
internal struct NativeStatRecord
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int StatOne;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int StatTwo;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int StatThree;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int StatFour;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int StatFive;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int StatSix;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int StatSeven;

	/// <summary>
	/// NativeHeaderRecord is a struct, so its 68 bytes sit inline here, starting at byte 28 after
	/// the seven ints. StatEight then sits at byte 96, for a total of 100 bytes.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public NativeHeaderRecord StatHeader;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int StatEight;
}
