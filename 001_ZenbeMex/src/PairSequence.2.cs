/*
 * Wraps a two-element ASN.1 sequence made of an algorithm element and a byte payload. FromObject
 * and the DER and lenient BER stream factories all parse through the private constructor, which
 * demands exactly two elements, while the public constructor builds from parts. ToAsn1Object
 * rebuilds the pair in the same order.
 */
using System;

internal sealed class PairSequence : NodeBase2
{
	private readonly CertificateChain m_algorithm;
	private readonly ByteSource2 m_data;

	private PairSequence(ArgumentList sequence)
	{
		int count = sequence.Count;
		if (count != 2)
			throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077943713));

		m_algorithm = CertificateChain.Wrap(sequence[0]);
		m_data = ByteSource2.GetInstance(sequence[1]);
	}

	public PairSequence(CertificateChain algorithm, byte[] data)
	{
		if (algorithm == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2077943724));
		m_algorithm = algorithm;
		m_data = ByteSequence.FromBytes(data);
	}

	/// <summary>
	/// Null maps to null and an existing instance is returned as is.
	/// </summary>
	public static PairSequence FromObject(object obj)
	{
		if (obj == null)
			return null;

		PairSequence sequence = obj as PairSequence;
		if (sequence != null)
			return sequence;

		return new PairSequence(ArgumentList.GetInstance(obj));
	}

	public static PairSequence FromDerEncoded(SourceStream source, bool isExplicit)
	{
		return new PairSequence(ArgumentList.GetInstance(source, isExplicit));
	}

	public static PairSequence FromBerEncoded(SourceStream source, bool isExplicit)
	{
		return new PairSequence(ArgumentList.GetInstanceLenient(source, isExplicit));
	}

	public CertificateChain GetKeyAlgorithm()
	{
		return m_algorithm;
	}

	public byte[] GetKeyBytes()
	{
		return ByteArrayHelper.Clone(m_data.GetOctets());
	}

	public override AsnObject ToAsn1Object()
	{
		return new ValueCollection2(m_algorithm, m_data);
	}
}
