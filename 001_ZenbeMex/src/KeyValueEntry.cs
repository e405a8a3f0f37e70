/*
 * Holds a key and a value, and turns them into a two-item list whose second item is the value
 * wrapped in explicit tag 0. An entry is built in one of two ways. It can get a key and a value
 * directly, and both must be non-null. Or it comes from an object or payload source through the
 * private list constructor, which needs exactly two items.
 */
using System;

internal sealed class KeyValueEntry : DocumentHandleBase
{
	/// <summary>
	/// The first item becomes the key, and the second is read through ValueSource2 and converted
	/// into the value. A list of any other length throws, with the count in the message.
	/// </summary>
	private KeyValueEntry(ValueList2 values)
	{
		int count = values.Count;
		if (count != 2)
		{
			throw new System.ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1245982464));
		}
		this.key = ItemKey2.FromObject(values[0]);
		this.value = ValueSource2.bqrl(values[1], 128, 0).bqrs();
	}
	public KeyValueEntry(ItemKey2 key, DocumentHandleBase value)
	{
		if (key == null)
		{
			throw new System.ArgumentNullException(StringTable.cgza(1245982461));
		}
		if (value == null)
		{
			throw new System.ArgumentNullException(StringTable.cgza(1245982442));
		}
		this.key = key;
		this.value = value;
	}
	/// <summary>
	/// Null input gives null, and an existing entry is returned as is. Anything else is parsed as a
	/// list, so it must hold exactly two items.
	/// </summary>
	public static KeyValueEntry FromObject(object source)
	{
		if (source == null)
		{
			return null;
		}
		KeyValueEntry entry = source as KeyValueEntry;
		if (entry != null)
		{
			return entry;
		}
		return new KeyValueEntry(ValueList2.brye(source));
	}
	public static KeyValueEntry FromPayload(ValueSource2 source, bool explicitTag)
	{
		return new KeyValueEntry(ValueList2.brye(source, explicitTag));
	}
	public static KeyValueEntry FromStrictPayload(ValueSource2 source, bool explicitTag)
	{
		return new KeyValueEntry(ValueList2.bryf(source, explicitTag));
	}
	public ItemKey2 GetKey()
	{
		return this.key;
	}
	public DocumentHandleBase GetValue()
	{
		return this.value;
	}
	/// <summary>
	/// Builds a new list on each call: the key first, then the value wrapped in explicit tag 0.
	/// </summary>
	public override Asn1Object GetDataHandle()
	{
		return new ItemList2(this.key, new ExplicitTag(0, this.value));
	}
	private readonly ItemKey2 key;
	private readonly DocumentHandleBase value;
}
