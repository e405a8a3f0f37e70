/*
 * Adapts a Comparison<T> delegate to IComparer<T> so it can be passed where a comparer object is
 * required; a null delegate is rejected at construction.
 */
using System;
using System.Collections.Generic;

internal sealed class DelegateComparer<T> : IComparer<T>
{
	private readonly Comparison<T> comparison;

	public DelegateComparer(Comparison<T> comparison)
	{
		if (comparison == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923558392));
		}
		this.comparison = comparison;
	}

	public int Compare(T x, T y)
	{
		return comparison(x, y);
	}
}
