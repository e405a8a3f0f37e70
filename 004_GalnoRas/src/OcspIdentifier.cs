/*
 * Holds an ASN.1 pair of an algorithm identifier and a generalized time. It is built either from
 * values or, through FromObject, from a two-element encodable sequence, and it is written back as
 * a DER sequence in the same order.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class OcspIdentifier : AsnEncodable
{
	private readonly AlgorithmIdentifier algorithm;

	private readonly Asn1GeneralizedTime producedAt;

	private OcspIdentifier(EncodableSequence seq)
	{
		if (seq == null)
		{
			throw new ArgumentNullException("seq");
		}
		// Exactly two elements are required. The first is wrapped as the algorithm and the second
		// is cast, so an element of another type throws InvalidCastException.
		if (seq.GetCount() != 2)
		{
			throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
		}
		algorithm = AlgorithmIdentifier.Wrap(seq[0].GetContent());
		producedAt = (Asn1GeneralizedTime)seq[1].GetContent();
	}

	public OcspIdentifier(AlgorithmIdentifier algorithm, DateTime producedAt)
	{
		if (algorithm == null)
		{
			throw new ArgumentNullException();
		}
		this.algorithm = algorithm;
		this.producedAt = new Asn1GeneralizedTime(producedAt);
	}

	/// <summary>
	/// Null input gives null, an existing instance is returned as is, and any other type throws
	/// ArgumentException.
	/// </summary>
	public static OcspIdentifier FromObject(object obj)
	{
		if (obj != null)
		{
			if (obj is OcspIdentifier result)
			{
				return result;
			}
			if (obj is EncodableSequence seq)
			{
				return new OcspIdentifier(seq);
			}
			throw new ArgumentException("Unknown object in 'OcspIdentifier' factory: " + obj.GetType().Name, "obj");
		}
		return null;
	}

	public AlgorithmIdentifier GetAlgorithm()
	{
		return algorithm;
	}

	/// <summary>
	/// The time is stored as Asn1GeneralizedTime and converted back on each call.
	/// </summary>
	public DateTime GetProducedAt()
	{
		return producedAt.ToDateTime();
	}

	public override PdfObject GetContent()
	{
		return new DerSequence(new AsnEncodable[] { algorithm, producedAt });
	}
}
