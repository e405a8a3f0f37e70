/// <summary>
/// Describes startup settings: native-sized handles for standard input, output and error, window
/// size, position and flags, title and desktop strings, and a show-window value.
/// </summary>
internal struct NativeStartupInfo
{
	internal nint StdInputHandle;
	internal nint StdOutputHandle;
	internal nint StdErrorHandle;
	internal nint ReservedHandle;
	internal int Width;
	internal int Height;
	internal int X;
	internal int Y;
	internal int Flags;
	/// <summary>
	/// LPTStr marshals each string as a pointer to a null-terminated native string whose character
	/// width follows the platform default.
	/// </summary>
	[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPTStr)]
	internal string Title;
	[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPTStr)]
	internal string Desktop;
	internal int ShowWindow;
}
