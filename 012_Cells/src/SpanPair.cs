/*
 * Wraps a pair of values, optionally preceded by an algorithm, and writes them back out as a DER
 * sequence.
 */
using System;

internal sealed class SpanPair : SerializableBase
{
	private readonly Algorithm algorithm;

	private readonly BlobValue firstValue;

	private readonly BlobValue secondValue;

	private SpanPair(ElementSet set)
	{
		int num = 0;
		// Only a three-element set carries the algorithm. Otherwise the algorithm stays null and
		// the two values are read from indexes 0 and 1.
		if (set.Count() == 3)
		{
			algorithm = Algorithm.GetInstance((object)set[num++]);
		}
		firstValue = BlobValue.FromObject(set[num++]);
		secondValue = BlobValue.FromObject(set[num]);
	}

	public static SpanPair FromObject(object obj)
	{
		if (obj is SpanPair)
		{
			return (SpanPair)obj;
		}
		if (obj is ElementSet)
		{
			return new SpanPair((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188221667));
	}

	public Algorithm GetOwner()
	{
		return algorithm;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection();
		// Added through AddOptional, to match the constructor, where the algorithm may be absent.
		elements.AddOptional(new SerializableBase[] { algorithm });
		elements.Add(new SerializableBase[] { firstValue, secondValue });
		return new DerSequence(elements);
	}
}
