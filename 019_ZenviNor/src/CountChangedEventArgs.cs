/*
 * Carries an item count to event handlers, with HasItems precomputed as true only for counts above
 * zero.
 */
using System;

internal sealed class CountChangedEventArgs : EventArgs
{
	public readonly int Count;

	public readonly bool HasItems;

	public CountChangedEventArgs(int count)
	{
		Count = count;
		HasItems = count > 0;
	}
}
