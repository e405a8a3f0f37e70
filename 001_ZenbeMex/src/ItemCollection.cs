/*
 * Holds an array of ItemElement values that can be encoded as ASN.1, built from a single element,
 * from an array, or by converting an object or Source2 through the Asn1Sequence helpers. The array
 * constructor and GetItems each make a shallow copy, so callers cannot add, remove or replace held
 * items, though the elements themselves are shared. FindItem scans in array order and returns the
 * first element whose exeh() result matches the identifier through bqoy, or null. GetDescriptor
 * encodes the held items as a DER sequence.
 */
using System;
using System.Text;

internal sealed class ItemCollection : Asn1Encodable
{
	private readonly ItemElement[] items;
	public ItemCollection(ItemElement item)
	{
		if (item == null)
		{
			// A single element is wrapped in a one-element array with no copy needed, since no
			// outside array exists.
			throw new ArgumentNullException(StringTable.cgza(1246091164));
		}
		items = new ItemElement[1] { item };
	}

	public ItemCollection(ItemElement[] items)
	{
		if (ArrayComparer.bxfw(items))
		{
			throw new NullReferenceException(StringTable.cgza(1246091145));
		}
		this.items = CloneItems(items);
	}

	public static ItemCollection FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		// An existing instance is returned as is, not copied; any other non-null object is
		// converted through Asn1Sequence.brye.
		if (obj is ItemCollection result)
		{
			return result;
		}
		return new ItemCollection(Asn1Sequence.brye(obj));
	}

	public static ItemCollection FromSource(Source2 source, bool explicitly)
	{
		return new ItemCollection(Asn1Sequence.brye(source, explicitly));
	}

	public static ItemCollection FromSourceLoose(Source2 source, bool explicitly)
	{
		return new ItemCollection(Asn1Sequence.bryf(source, explicitly));
	}

	public static ItemCollection FromReference(AnchorInfo anchor)
	{
		// Goes through FromObject, so a null lookup result yields null rather than an exception.
		return FromObject(AnchorInfo.dtxd(anchor, AnchorInfo.dtwg));
	}

	public ItemElement[] GetItems()
	{
		return CloneItems(items);
	}

	public ItemElement FindItem(AlgorithmIdentifier2 identifier)
	{
		ItemElement[] array = items;
		foreach (ItemElement item in array)
		{
			if (item.exeh().bqoy(identifier))
			{
				return item;
			}
		}
		return null;
	}

	public override Asn1Object GetDescriptor()
	{
		Asn1Encodable[] values = items;
		return DerSequence.ahnj(values);
	}

	public override string ToString()
	{
		// Output is the table prefix, then, if any items exist, a space and the items joined by a
		// separator string; with three items: prefix, space, item0, separator, item1, separator,
		// item2. An empty collection gives just the prefix.
		StringBuilder stringBuilder = new StringBuilder(StringTable.cgza(1246091095));
		if (items.Length != 0)
		{
			stringBuilder.Append(' ');
			stringBuilder.Append(items[0]);
			for (int i = 1; i < items.Length; i++)
			{
				stringBuilder.Append(StringTable.cgza(1247083913));
				stringBuilder.Append(items[i]);
			}
		}
		return stringBuilder.ToString();
	}

	private static ItemElement[] CloneItems(ItemElement[] source)
	{
		return (ItemElement[])source.Clone();
	}
}
