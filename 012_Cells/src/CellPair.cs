/*
 * Pairs an algorithm identifier with a bit string and writes them back out as a two-element DER
 * sequence in that order. FromObject returns an existing pair as it is and wraps an element set.
 * FromData first reads the element set from a source.
 */
using System;

internal sealed class CellPair : SerializableBase
{
	private readonly Algorithm algorithm;
	private readonly DerBitString bitString;
	private CellPair(ElementSet elements)
	{
		// The element at index 0 becomes the algorithm and the one at index 1 the bit string, the
		// same order GetIdentity writes.
		algorithm = Algorithm.FromObject(elements[0]);
		bitString = DerBitString.FromObject(elements[1]);
	}

	public CellPair(Algorithm algorithmId, DerBitString bits)
	{
		algorithm = algorithmId;
		bitString = bits;
	}

	public static CellPair FromObject(object obj)
	{
		if (obj is CellPair)
		{
			return (CellPair)obj;
		}
		if (obj is ElementSet)
		{
			return new CellPair((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188235578));
	}

	public static CellPair FromData(Source source, bool explicitly)
	{
		return FromObject(ElementSet.FromAsn1Object(source, explicitly));
	}

	public Algorithm First()
	{
		return algorithm;
	}

	public DerBitString Second()
	{
		return bitString;
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] array = new SerializableBase[2];
		array[0] = algorithm;
		array[1] = bitString;
		return new DerSequence(array);
	}
}
