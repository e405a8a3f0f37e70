/*
 * Groups a list of cjt items under one jlr owner; the list starts empty.
 */
using System.Collections.Generic;

internal sealed class ItemBatch
{
	public jlr Owner;

	public List<cjt> Items = new List<cjt>();
	public ItemBatch()
	{
	}
}
