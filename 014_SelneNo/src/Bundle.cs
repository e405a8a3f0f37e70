/*
 * Record holding one IndexTable3, three LookupTable3 nodes and a list of ComponentList items,
 * exposed through getters, an indexer, a count and an array copy; nothing in this class assigns
 * them, so they stay null or empty unless a derived class fills the protected fields.
 */
using System.Collections.Generic;
using SelneNo;

internal class Bundle : NamedRecord
{
	protected IndexTable3 mainNode;

	protected LookupTable3 leftNode;

	protected LookupTable3 rightNode;

	protected LookupTable3 spareNode;

	protected List<ComponentList> items = new List<ComponentList>();

	public IndexTable3 GetMainNode()
	{
		return mainNode;
	}

	public LookupTable3 GetLeftNode()
	{
		return leftNode;
	}

	public LookupTable3 GetRightNode()
	{
		return rightNode;
	}

	public LookupTable3 GetSpareNode()
	{
		return spareNode;
	}

	/// <summary>
	/// Indexes straight into the list, so an index outside 0..count-1 throws.
	/// </summary>
	public ComponentList this[int index] => items[index];

	internal Bundle(long offset, int length)
		: base(offset, length)
	{
	}

	public int GetItemCount()
	{
		return items.Count;
	}

	public ComponentList[] ToArray()
	{
		// Returns a new array, so changing it leaves the list untouched.
		return items.ToArray();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetRecordName()
	{
		return StringDecoder.DecodeString(312506811);
	}
}
