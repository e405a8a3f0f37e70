/*
 * Carries a signed delta; zero counts as not an increase.
 */
using System;

internal sealed class ValueEventArgs : System.EventArgs
{
	public readonly int Delta;
	public readonly bool IsIncrease;

	public ValueEventArgs(int delta)
	{
		Delta = delta;
		IsIncrease = delta > 0;
	}
}
