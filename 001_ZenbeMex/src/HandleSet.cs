/*
 * Holds five pointer-sized values and formats them as text, reading each as a 32-bit integer and
 * showing the first four as enum values through a format string from StringTable2.
 */
using System;

internal struct HandleSet
{
	/// <summary>
	/// Hidden from debugger variable views, so the ToString text stands in for these raw fields.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal IntPtr FirstHandle;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal IntPtr SecondHandle;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal IntPtr ThirdHandle;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal IntPtr FourthHandle;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal IntPtr FifthHandle;

	public override string ToString()
	{
		// On a 64-bit process, ToInt32 throws OverflowException for any value outside the int
		// range.
		return string.Format(StringTable2.Lookup(-2077911190),
				(AccessFlags)FirstHandle.ToInt32(), (ErrorCode7)SecondHandle.ToInt32(), (OptionFlags2)ThirdHandle.ToInt32(), (PlaybackState)FourthHandle.ToInt32(), FifthHandle.ToInt32()
			);
	}
}
