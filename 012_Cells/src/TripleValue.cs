/*
 * Wraps three big numbers as an ASN.1 value. Each number is kept in a Header; the private
 * constructor reads them from a three-element sequence, and GetIdentity encodes them as a DER
 * sequence in the order first, second, third.
 */
using System;

internal sealed class TripleValue : SerializableBase
{
	internal readonly Header first;

	internal readonly Header second;

	internal readonly Header third;

	public TripleValue(BigNumber2 x, BigNumber2 y, BigNumber2 z)
	{
		first = new Header(x);
		second = new Header(y);
		third = new Header(z);
	}

	private TripleValue(ElementSet sequence)
	{
		// Any count other than three throws, with the actual count added to the message.
		if (sequence.Count() != 3)
		{
			throw new ArgumentException(StringPool.Lookup(-188232360) + sequence.Count(), StringPool.Lookup(-188308889));
		}
		first = Header.abwv(sequence[0]);
		second = Header.abwv(sequence[1]);
		third = Header.abwv(sequence[2]);
	}

	public static TripleValue Create(Source source, bool explicitTagging)
	{
		// Reads the sequence from the tagged source and passes it to FromObject.
		return FromObject(ElementSet.FromAsn1Object(source, explicitTagging));
	}

	public static TripleValue FromObject(object value)
	{
		// Null and existing instances are returned as they are. Only an ElementSet is converted;
		// any other type throws with its type name in the message.
		if (value == null || value is TripleValue)
		{
			return (TripleValue)value;
		}
		if (value is ElementSet)
		{
			return new TripleValue((ElementSet)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188308888) + StreamUtil.GetTypeName(value));
	}

	public BigNumber2 GetFirst()
	{
		return first.abww();
	}

	public BigNumber2 GetSecond()
	{
		return second.abww();
	}

	public BigNumber2 GetThird()
	{
		return third.abww();
	}

	public override Asn1Object GetIdentity()
	{
		return new DerSequence(new SerializableBase[3] { first, second, third });
	}
}
