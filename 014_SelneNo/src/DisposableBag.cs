/*
 * Keeps a public list of IDisposable objects and disposes none of them; Copy builds a new bag
 * holding the same references, and CopyAndClear moves them into that new bag and empties this one.
 */
using System;
using System.Collections.Generic;

internal sealed class DisposableBag
{
	public readonly List<IDisposable> disposables = new List<IDisposable>();

    public DisposableBag()
    {
    }

    public void ClearDisposables()
	{
		this.disposables.Clear();
    }

	public DisposableBag Copy()
	{
		var clone = new DisposableBag();
		clone.disposables.AddRange(this.disposables);
		return clone;
    }

	public DisposableBag CopyAndClear()
	{
		var result = this.Copy();
		this.ClearDisposables();
		return result;
    }
}
