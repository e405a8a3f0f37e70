/*
 * Pairs an integer header with a list of Converter2 items and encodes both as a two-element DER
 * sequence. Create returns an existing instance unchanged, parses any other non-null object as a
 * two-element set, and returns null for null.
 */
using System;

internal sealed class ItemSequence2 : SerializableBase
{
	private Header header = new Header(0);

	private Converter2[] items;

	private ItemSequence2(ElementSet types)
	{
		// A missing or empty set, and any count other than two, is rejected with
		// ArgumentException.
		if (types == null || types.Count() == 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188348185));
		}
		if (types.Count() != 2)
		{
			throw new ArgumentException(StringPool.Lookup(-188348222) + types.Count());
		}
		this.header = Header.GetInstance(types[0]);
		AttributeSet2 attributeSet = AttributeSet2.FromObject(types[1]);
		this.items = new Converter2[attributeSet.Count()];
		for (int i = 0; i < this.items.Length; i++)
		{
			this.items[i] = Converter2.GetInstance(attributeSet[i]);
		}
	}

	public ItemSequence2(Converter2[] attributes)
	{
		this.items = ItemSequence2.CloneItems(attributes);
	}

	public static ItemSequence2 Create(object obj)
	{
		if (obj is ItemSequence2)
		{
			return (ItemSequence2)obj;
		}
		if (obj != null)
		{
			return new ItemSequence2(ElementSet.FromObject(obj));
		}
		return null;
	}

	public int GetCount()
	{
		return this.header.IntValue();
	}

	public Converter2[] GetItems()
	{
		// Returns a shallow array clone, so callers cannot reorder or replace the stored items.
		return ItemSequence2.CloneItems(this.items);
	}

	private static Converter2[] CloneItems(Converter2[] source)
	{
		return (Converter2[])source.Clone();
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] array = new SerializableBase[2];
		array[0] = this.header;
		array[1] = new RecordList(this.items);
		return new DerSequence(array);
	}
}
