/*
 * Adds AsKry() to ItemList, read-only KeyedValue collections and AlgorithmParameters, each just
 * wrapping its argument in a new KeyedValueCollection.
 */
using System.Collections.Generic;

internal static class EnumerableExtensions
{
	public static KeyedValueCollection AsKry(this ItemList items)
	{
		return new KeyedValueCollection(items);
	}
	public static KeyedValueCollection AsKry(this IReadOnlyCollection<KeyedValue> items)
	{
		return new KeyedValueCollection(items);
	}
	public static KeyedValueCollection AsKry(this AlgorithmParameters parameters)
	{
		return new KeyedValueCollection(parameters);
	}
}
