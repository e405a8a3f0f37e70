/*
 * Event data for a stroke style, with a closed flag and a dash table indexed by qwq. Each Has
 * method tests two entries of that table, and BuildFlagMask packs the results as 1 for outer, 2
 * for middle and 4 for inner.
 */
using System;

internal sealed class StrokeStyleEventArgs : EventArgs
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private qwq style;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool isClosed;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private NativeState dashes;

	public StrokeStyleEventArgs()
	{
	}

	public StrokeStyleEventArgs(StrokeStyleEventArgs other)
	{
		// Only the style is copied; the dash table and closed flag are not.
		SetStyle(other.GetStyle());
	}

	public qwq GetStyle()
	{
		return style;
	}

	internal void SetStyle(qwq value)
	{
		style = value;
	}

	public uint GetStyleCode()
	{
		return (uint)GetStyle();
	}

	public bool HasOuterDash()
	{
		// Entries 5 and 6 count as outer, 3 and 4 as middle, and 1 and 2 as inner.
		return dashes[(qwq)5] || dashes[(qwq)6];
	}

	public bool HasMiddleDash()
	{
		return dashes[(qwq)3] || dashes[(qwq)4];
	}

	public bool HasInnerDash()
	{
		return dashes[(qwq)1] || dashes[(qwq)2];
	}

	public unx BuildFlagMask()
	{
		unx flags = (unx)0;
		flags |= (HasOuterDash() ? (unx)1 : (unx)0);
		flags |= (HasMiddleDash() ? (unx)2 : (unx)0);
		return flags | (HasInnerDash() ? (unx)4 : (unx)0);
	}

	public NativeState GetDashes()
	{
		return dashes;
	}

	internal void SetDashes(NativeState value)
	{
		dashes = value;
	}

	public bool GetIsClosed()
	{
		return isClosed;
	}

	internal void SetIsClosed(bool value)
	{
		isClosed = value;
	}
}
