/// <summary>
/// Two states, Off = 0 and On = 1, hidden from debugger windows; Off is the default.
/// </summary>
internal enum SwitchState
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Off,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	On
}
