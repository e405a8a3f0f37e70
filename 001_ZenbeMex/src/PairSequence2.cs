/*
 * ASN.1 value pairing an AlgorithmIdentifier2 with any encodable content. It is parsed from a
 * two-element sequence and encoded back as a DER sequence in the same order.
 */
using System;

internal sealed class PairSequence2 : Asn1Encodable
{
	private readonly AlgorithmIdentifier2 algorithm;
	private readonly Asn1Encodable value;

	private PairSequence2(Asn1Sequence sequence)
	{
		// Exactly two elements are accepted; any other count throws ArgumentException, with the
		// count appended to its message.
		int count = sequence.Count;
		if (count != 2)
			throw new ArgumentException(StringTable.cgza(1246002690) + count,
				StringTable.cgza(1245988511));
		algorithm = AlgorithmIdentifier2.czgd(sequence[0]);
		value = sequence[1];
	}

	public PairSequence2(AlgorithmIdentifier2 algorithmId, Asn1Encodable content)
	{
		algorithm = algorithmId ?? throw new ArgumentNullException(StringTable.cgza(1245988500));
		value = content ?? throw new ArgumentNullException(StringTable.cgza(1245988481));
	}

	public static PairSequence2 FromObject(object source)
	{
		if (source == null) return null;
		// An existing instance is returned as it is; anything else is read through
		// Asn1Sequence.brye and must pass the two-element check.
		if (source is PairSequence2 pair) return pair;
		return new PairSequence2(Asn1Sequence.brye(source));
	}

	public static PairSequence2 FromTagged(Source2 source, bool explicitly)
	{
		return new PairSequence2(Asn1Sequence.brye(source, explicitly));
	}

	public static PairSequence2 FromTaggedImplicit(Source2 source, bool explicitly)
	{
		return new PairSequence2(Asn1Sequence.bryf(source, explicitly));
	}

	public AlgorithmIdentifier2 GetFirst()
	{
		return algorithm;
	}

	public Asn1Encodable GetSecond()
	{
		return value;
	}

	public Asn1Object GetSecondPrimitive()
	{
		return value.ToAsn1Object();
	}

	public override Asn1Object ToAsn1Object()
	{
		// A new DerSequence is built on each call, with the algorithm first.
		var sequence = new DerSequence(algorithm, value);
		return sequence;
	}
}
