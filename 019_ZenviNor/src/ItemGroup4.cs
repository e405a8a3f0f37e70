/*
 * Wraps a snapshot array of items whose total weight is measured once by LineBreaker at
 * construction, and renders them by concatenating each item's text.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;

internal sealed class ItemGroup4
{
	private readonly Item2[] items;

	private float totalWeight;

	public ItemGroup4(List<Item2> entities)
	{
		// ToArray copies the list, so later changes to the caller's list affect neither items nor
		// totalWeight.
		items = entities.ToArray();
		SetTotalWeight(LineBreaker.MeasureSpan(GetItems()));
	}

	public Item2[] GetItems()
	{
		return items;
	}

	public float GetTotalWeight()
	{
		return totalWeight;
	}

	private void SetTotalWeight(float value)
	{
		totalWeight = value;
	}

	public override string ToString()
	{
		// An empty group renders as an empty string.
		if (GetItems() == null || GetItems().Length == 0)
		{
			return string.Empty;
		}
		StringBuilder stringBuilder = new StringBuilder();
		Item2[] entries = GetItems();
		foreach (Item2 item in entries)
		{
			stringBuilder.Append(item.dtpy().avfo());
		}
		return stringBuilder.ToString();
	}
}
