/*
 * Keeps paragraph layouts in a list that is allocated on first use by GetItems. Clone returns a
 * copy whose list holds clones of each layout.
 */
using System.Collections.Generic;

/// <summary>
/// A lazily created list of paragraph layouts.
/// </summary>
internal sealed class ItemList2
{
	private IList<IParagraphLayout> items;

	internal ItemList2()
	{
	}

	internal ItemList2(params IParagraphLayout[] items)
	{
		foreach (IParagraphLayout item in items) {
			GetItems().Add(item);
		}
	}

	internal ItemList2 Clone()
	{
		// MemberwiseClone shares the list reference, so a new list of cloned layouts replaces it
		// in the copy.
		ItemList2 copy = (ItemList2)MemberwiseClone();
		if (items != null) {
			copy.items = new List<IParagraphLayout>();
			for (int i = 0; i < items.Count; i++) {
				copy.items.Add(items[i].Clone());
			}
		}
		return copy;
	}

	public IList<IParagraphLayout> GetItems()
	{
		if (items == null) {
			items = new List<IParagraphLayout>();
		}
		return items;
	}

	public void SetItems(IList<IParagraphLayout> items)
	{
		this.items = items;
	}
}
