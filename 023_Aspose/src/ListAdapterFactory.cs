/*
 * Picks an adapter for a Complex list: an actual array gets an array wrapper, and any other IList
 * gets a general one. Each of the two methods chooses from its own pair of types.
 */
using System.Collections.Generic;

internal static class ListAdapterFactory
{
	public static IFillable CreateAdapter(IList<Complex> d)
	{
		return d is Complex[] ? new ArrayAdapter((Complex[])d) : new ListValueFiller(d);
	}

	public static SampleWriter CreateReadOnlyAdapter(IList<Complex> d)
	{
		return d is Complex[] ? new SortedArrayAdapter((Complex[])d) : new SortedEnumerableAdapter(d);
	}
}
