/*
 * Holds a key and a document handle as an immutable pair. The pair comes from an object or value
 * source that must yield exactly two values, or from two non-null parts. GetDataHandle wraps both
 * parts in a new pax.
 */
using System;

internal sealed class ItemPair2 : DocumentHandleBase
{
	/// <summary>
	/// Exactly two values are required. The first is converted by ItemKey2.FromObject, and the
	/// second is kept as given.
	/// </summary>
	private ItemPair2(ValueList2 values)
	{
		if (values.Count != 2)
		{
			throw new ArgumentException(StringTable.cgza(1246002690) + values.Count.ToString(), StringTable.cgza(1246091463));
		}
		this.first = ItemKey2.FromObject(values[0]);
		this.second = values[1];
	}

	public ItemPair2(ItemKey2 first, DocumentHandleBase second)
	{
		this.first = (first ?? throw new ArgumentNullException(StringTable.cgza(1246091452)));
		this.second = (second ?? throw new ArgumentNullException(StringTable.cgza(1246091433)));
	}

	/// <summary>
	/// Null gives null and an existing ItemPair2 is returned as is. Any other value is turned into
	/// a list, and the constructor rejects it unless the list has two entries.
	/// </summary>
	public static ItemPair2 FromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		if (value is ItemPair2)
		{
			return (ItemPair2)value;
		}
		return new ItemPair2(ValueList2.brye(value));
	}

	public static ItemPair2 FromSource(ValueSource2 source, bool isExplicit)
	{
		return new ItemPair2(ValueList2.brye(source, isExplicit));
	}

	/// <summary>
	/// Same as FromSource, except the list is built by bryf instead of brye.
	/// </summary>
	public static ItemPair2 FromSourceLoose(ValueSource2 source, bool isExplicit)
	{
		return new ItemPair2(ValueList2.bryf(source, isExplicit));
	}

	public ItemKey2 GetFirst()
	{
		return this.first;
	}

	public DocumentHandleBase GetSecond()
	{
		return this.second;
	}

	/// <summary>
	/// Builds a new pax on each call.
	/// </summary>
	public override Asn1Object GetDataHandle()
	{
		return new pax(this.first, this.second);
	}

	private readonly ItemKey2 first;

	private readonly DocumentHandleBase second;
}
