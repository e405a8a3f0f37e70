/*
 * Wraps a key and a value as a two-element pair that can be turned into an ItemList2 data handle.
 * It can be built directly from a key and value, or from a generic two-item list taken from an
 * object or a tagged source.
 */
using System;

internal sealed class PairDescriptor : DocumentHandleBase
{
	private readonly ItemKey2 key;
	private readonly DocumentHandleBase value;

	private PairDescriptor(ValueList2 sequence)
	{
		int count = sequence.Count;
		// A list of any other length throws, and the actual count is appended to the message.
		if (count != 2)
		{
			throw new ArgumentException(StringTable.cgza(1246002690) + count, StringTable.cgza(1246089855));
		}
		// The first element is converted into a key and the second is kept as the value unchanged.
		key = ItemKey2.FromObject(sequence[0]);
		value = sequence[1];
	}

	public PairDescriptor(ItemKey2 nodeType, DocumentHandleBase state)
	{
		// The public constructor rejects a null key or value, so instances built here always hold
		// both.
		key = nodeType ?? throw new ArgumentNullException(StringTable.cgza(1246089844));
		value = state ?? throw new ArgumentNullException(StringTable.cgza(1246089825));
	}

	public static PairDescriptor FromObject(object obj)
	{
		// Null maps to null, an existing instance is returned as it is, and anything else is
		// converted into a list and must hold exactly two items.
		if (obj == null)
		{
			return null;
		}
		PairDescriptor sequence = obj as PairDescriptor;
		if (sequence != null)
		{
			return sequence;
		}
		return new PairDescriptor(ValueList2.brye(obj));
	}

	public static PairDescriptor FromSource(ValueSource2 taggedObject, bool explicitly)
	{
		return new PairDescriptor(ValueList2.brye(taggedObject, explicitly));
	}

	public static PairDescriptor FromReader(ValueSource2 taggedObject, bool declaredExplicit)
	{
		return new PairDescriptor(ValueList2.bryf(taggedObject, declaredExplicit));
	}

	public ItemKey2 GetKey()
	{
		return key;
	}

	public DocumentHandleBase GetValue()
	{
		return value;
	}

	/// <summary>
	/// Builds a new ItemList2 on every call rather than caching one.
	/// </summary>
	public override Asn1Object GetDataHandle()
	{
		return new ItemList2(key, value);
	}
}
