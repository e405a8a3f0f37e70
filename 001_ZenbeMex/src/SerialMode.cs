/// <summary>
/// Four int-backed enums name a serial setting, a color model, a work stage and a job status. In
/// every enum except the color model, each member carries DebuggerBrowsable with Never, and zero is
/// a named member, so a default-initialized value is the first one listed.
/// </summary>
internal enum SerialMode : int
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	None = 0,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Serial = 1
}

internal enum ColorModel2 : int
{
	/// <summary>
	/// With no zero member, default(ColorModel2), as in a new array, is the unnamed value 0, and
	/// ToString gives "0".
	/// </summary>
	CMYK = 1,
	MULTIINK = 2
}

/// <summary>
/// Values rise from 0 to 5 in listed order, so NotStarted is the default and Completed the highest.
/// </summary>
internal enum WorkStage : int
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	NotStarted = 0,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Loading = 1,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Parsing = 2,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Processing = 3,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Saving = 4,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Completed = 5
}

/// <summary>
/// Idle is 0 and so the default; the three ending states take the top values 5 to 7.
/// </summary>
internal enum JobStatus : int
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Idle = 0,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Queued = 1,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Running = 2,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Suspended = 3,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Waiting = 4,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Failed = 5,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Cancelled = 6,
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	Finished = 7
}
