/// <summary>
/// Holds a source string and a target string with an offset into each. Assign overwrites all four
/// fields in one call, and the fields are hidden from the debugger's variable view.
/// </summary>
internal struct RangePair
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal string Source;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal string Target;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal int SourceOffset;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal int TargetOffset;

	public void Assign(string source, string target, int sourceOffset, int targetOffset)
	{
		Source = source;
		Target = target;
		SourceOffset = sourceOffset;
		TargetOffset = targetOffset;
	}
}
