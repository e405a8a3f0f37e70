/*
 * Keeps an ordered list of AlignmentState values and stores a clone of every item it adds.
 * Duplicate therefore copies deeply. Resize trims from the end or pads with new default states.
 * The indexer returns the stored instance, so edits made through it change the list.
 */
using System.Collections.Generic;

internal sealed class TokenList
{
	private readonly List<AlignmentState> items = new List<AlignmentState>();

	public TokenList()
	{
	}

	internal TokenList Duplicate()
	{
		TokenList copy = new TokenList();
		for (int i = 0; i < CountItems(); i++)
			copy.Add(this[i].Clone());
		return copy;
	}

	internal void Add(AlignmentState item)
	{
		AddCopies(item, 1);
	}

	internal void AddCopies(AlignmentState item, int count)
	{
		for (int i = 0; i < count; i++)
			items.Add(item.Clone());
	}

	internal void RemoveAt(int index)
	{
		items.RemoveAt(index);
	}

	internal void RemoveLast()
	{
		RemoveAt(CountItems() - 1);
	}

	internal void Resize(int count)
	{
		// With five items, Resize(3) removes the last two. Resize(7) gives surplus −2, so the loop
		// runs for −2 and −1 and adds two states.
		int surplus = CountItems() - count;
		if (surplus > 0)
		{
			for (int i = 0; i < surplus; i++)
				RemoveLast();
			return;
		}

		if (surplus < 0)
		{
			for (int i = surplus; i < 0; i++)
				Add(new AlignmentState());
		}
	}

	internal AlignmentState this[int index]
	{
		get { return items[index]; }
	}

	internal int CountItems()
	{
		return items.Count;
	}
}
