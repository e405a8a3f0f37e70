/*
 * Keeps an ordered list of ContainerSlot entries, each holding an int index and a ColorIndex
 * owner. AppendFrom adds a new slot for each slot of another collection, copying its index and
 * owner. ContentEquals compares two collections in order.
 */
using System.Collections;

internal sealed class PairCollection2 : CollectionBase
{
	internal void AddItem(int a, ColorIndex b)
	{
		ContainerSlot slot = new ContainerSlot();
		slot.Index = a;
		slot.Owner = b;
		InnerList.Add(slot);
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ContainerSlot this[int a] => (ContainerSlot)InnerList[a];

	internal void AppendFrom(PairCollection2 a, CopyContext b)
	{
		foreach (ContainerSlot item in a)
		{
			AddItem(item.Index, item.Owner);
		}
	}

	internal bool ContentEquals(PairCollection2 a)
	{
		// Collections of different length differ; otherwise slots are compared in order, so the
		// same pairs in another order count as different.
		if (Count != a.Count)
		{
			return false;
		}
		for (int i = 0; i < a.Count; i++)
		{
			ContainerSlot slot = a[i];
			ContainerSlot slot2 = this[i];
			if (slot.Index != slot2.Index || slot.Owner != slot2.Owner)
			{
				return false;
			}
		}
		return true;
	}
}
