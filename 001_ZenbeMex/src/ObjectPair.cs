/*
 * A two-part ASN.1 value: Asn1Converter.egcd converts the first element and
 * AlgorithmIdentifier2.czgd the second. ToExpression writes them back as a DER sequence in the
 * same order. FromObject passes null through, returns an existing ObjectPair unchanged and
 * otherwise parses the value as a sequence.
 */
using System;

internal sealed class ObjectPair : Asn1Encodable {
	private readonly Asn1Converter first;

	private readonly AlgorithmIdentifier2 second;

	private ObjectPair(Asn1Sequence sequence)
	{
		int count = sequence.Count;
		// Any count other than 2 is rejected, with the count appended to the message.
		if (count != 2)
		{
			throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1245994586));
		}
		first = Asn1Converter.egcd((object)sequence[0]);
		second = AlgorithmIdentifier2.czgd((object)sequence[1]);
	}

	public ObjectPair(Asn1Converter first, AlgorithmIdentifier2 second)
	{
		// Both parts are required; null for either throws ArgumentNullException.
		this.first = first ?? throw new ArgumentNullException(StringTable.cgza(1245994583));
		this.second = second ?? throw new ArgumentNullException(StringTable.cgza(1245994572));
	}

	public static ObjectPair FromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		ObjectPair pair = value as ObjectPair;
		if (pair != null)
		{
			return pair;
		}
		return new ObjectPair(Asn1Sequence.brye(value));
	}

	public static ObjectPair Create(Source2 source, bool isExplicit)
	{
		return new ObjectPair(Asn1Sequence.brye(source, isExplicit));
	}

	public static ObjectPair CreateFromEnd(Source2 source, bool isExplicit)
	{
		return new ObjectPair(Asn1Sequence.bryf(source, isExplicit));
	}

	public Asn1Converter First()
	{
		return first;
	}

	public AlgorithmIdentifier2 Second()
	{
		return second;
	}

	public override Asn1Object ToExpression()
	{
		return new DerSequence((Asn1Encodable)first, (Asn1Encodable)second);
	}
}
