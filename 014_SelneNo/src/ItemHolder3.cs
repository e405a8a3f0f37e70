/*
 * Holds a replaceable list of IStyledNode items; SetItems stores the caller's own list, not a
 * copy.
 */
using System.Collections.Generic;

internal sealed class ItemHolder3: FilterPrimitive
{
	private List<IStyledNode> items = new List<IStyledNode>();

	public List<IStyledNode> GetItems()
	{
		return items;
	}

	public void SetItems(List<IStyledNode> value)
	{
		items = value;
	}
}
