/// <summary>
/// Five shapes, Shape0 to Shape4, numbered 0 to 4 by position and hidden from debugger variable
/// windows; Shape0 is the default.
/// </summary>
internal enum ShapeKind
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Shape0,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Shape1,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Shape2,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Shape3,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Shape4
}
