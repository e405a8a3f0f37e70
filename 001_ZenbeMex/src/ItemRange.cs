/*
 * Holds a list of BigNumber2 items and a primary item alongside the CodecParameters base values,
 * always passing true as the base's first argument.
 */
using System.Collections.Generic;

internal sealed class ItemRange : CodecParameters
{
	private readonly BigNumber2 primaryItem;

	private readonly IList<BigNumber2> items;

	public ItemRange(BigNumber2 first, BigNumber2 second, int count, IList<BigNumber2> items, BigNumber2 primaryItem)
		: base(true, first, second, count)
	{
		this.items = items;
		this.primaryItem = primaryItem;
	}

	public BigNumber2 GetPrimaryItem()
	{
		return primaryItem;
	}

	public IList<BigNumber2> GetItems()
	{
		return items;
	}
}
