/*
 * Pairs two strings as PointerTypeRef values and encodes them as a two-element DerSequence, first
 * then second. FromObject returns an existing instance unchanged and returns null for null. Any
 * other object is read as an ElementSet.
 */
using System;

internal sealed class StringPair2 : SerializableBase
{
	private PointerTypeRef first;

	private PointerTypeRef second;

	public StringPair2(string firstValue, string secondValue)
	{
		first = new PointerTypeRef(firstValue);
		second = new PointerTypeRef(secondValue);
	}

	private StringPair2(ElementSet elements)
	{
		// Decoding requires exactly two elements; any other count throws an ArgumentException.
		if (elements.Count() != 2)
		{
			throw new ArgumentException(StringPool.Lookup(-188347534), StringPool.Lookup(-188347615));
		}
		first = PointerTypeRef.FromObject(elements[0]);
		second = PointerTypeRef.FromObject(elements[1]);
	}

	public static StringPair2 FromObject(object obj)
	{
		if (obj is StringPair2)
		{
			return (StringPair2)obj;
		}
		if (obj != null)
		{
			return new StringPair2(ElementSet.FromObject(obj));
		}
		return null;
	}

	public string GetFirst()
	{
		return first.GetValue();
	}

	public string GetSecond()
	{
		return second.GetValue();
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] array = new SerializableBase[2];
		array[0] = first;
		array[1] = second;
		return new DerSequence(array);
	}
}
