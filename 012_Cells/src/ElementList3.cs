/*
 * Holds an ordered array of AreaReference items and encodes them as a DER sequence. The items come
 * from a single value, from a copied array, or from each element of an ElementSet converted by
 * AreaReference.aajr. The array is cloned on the way in and on the way out, so callers cannot
 * replace entries in the stored array.
 */
using System;
using System.Text;

internal sealed class ElementList3 : SerializableBase
{
	private readonly AreaReference[] items;

	public ElementList3(AreaReference item)
	{
		items = new AreaReference[1] { item };
	}

	public ElementList3(AreaReference[] source)
	{
		items = CloneItems(source);
	}

	private ElementList3(ElementSet set)
	{
		items = new AreaReference[set.Count()];
		for (int i = 0; i != set.Count(); i++)
		{
			items[i] = AreaReference.aajr(set[i]);
		}
	}

	private static AreaReference[] CloneItems(AreaReference[] source)
	{
		return (AreaReference[])source.Clone();
	}

	/// <summary>
	/// An existing instance is returned as is and null gives null. Anything else is read as an
	/// ElementSet first.
	/// </summary>
	public static ElementList3 FromObject(object obj)
	{
		if (obj is ElementList3)
		{
			return (ElementList3)obj;
		}
		if (obj != null)
		{
			return new ElementList3(ElementSet.FromObject(obj));
		}
		return null;
	}

	public static ElementList3 FromSource(Source source, bool explicitly)
	{
		return FromObject(ElementSet.FromAsn1Object(source, explicitly));
	}

	public static ElementList3 FromPair(AlertData data, ObjectIdentifier identifier)
	{
		return FromObject(AlertData.bpae(data, identifier));
	}

	public AreaReference[] CopyItems()
	{
		return CloneItems(items);
	}

	public override Asn1Object GetIdentity()
	{
		// The items go into the sequence in their stored order.
		SerializableBase[] array = items;
		return new DerSequence(array);
	}

	/// <summary>
	/// Writes a header and then one prefixed line per item, each ended by the StreamUtil.ayla text.
	/// </summary>
	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		string text = StreamUtil.ayla;
		stringBuilder.Append(StringPool.Lookup(-188308808));
		stringBuilder.Append(text);
		foreach (AreaReference item in items)
		{
			stringBuilder.Append(StringPool.Lookup(-187745175));
			stringBuilder.Append(item);
			stringBuilder.Append(text);
		}
		return stringBuilder.ToString();
	}
}
