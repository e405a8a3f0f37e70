/*
 * Event data holding one duration, which is only ever set to a strictly positive value.
 */
using System;
using System.Diagnostics;


internal sealed class DurationEventArgs : EventArgs
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	double duration;

	public DurationEventArgs()
	{
	}

	public DurationEventArgs(double value)
	{
		SetDuration(value);
	}

	public double GetDuration() => duration;

	internal void SetDuration(double value)
	{
		// Zero and negative values throw, while the parameterless constructor leaves the duration
		// at 0.
		if (value <= 0)
			throw new System.ArgumentOutOfRangeException();
		duration = value;
	}
}
