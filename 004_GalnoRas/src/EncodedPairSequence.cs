/*
 * Wraps an ASN.1 sequence of two or three elements. The first two are converted when the object is
 * built, and the optional third only on first request.
 */
using System;

internal sealed class EncodedPairSequence : AsnEncodable
{
	internal EncodableSequence Sequence;

	internal OctetStringWrapper Algorithm;

	internal Asn1Time Parameters;

	internal Asn1Extension Extra;

	public EncodedPairSequence(EncodableSequence seq)
	{
		// A sequence with four elements throws "Bad sequence size: 4".
		if (seq.GetCount() < 2 || seq.GetCount() > 3)
		{
			throw new System.ArgumentException("Bad sequence size: " + seq.GetCount());
		}
		this.Sequence = seq;
		Algorithm = OctetStringWrapper.FromObject(seq[0]);
		Parameters = Asn1Time.FromObject(seq[1]);
	}

	public OctetStringWrapper GetAlgorithm()
	{
		return this.Algorithm;
	}

	public Asn1Time GetParameters()
	{
		return this.Parameters;
	}

	public Asn1Extension GetExtra()
	{
		// Parsed on the first call and then cached. With only two elements, every call returns
		// null.
		if (Extra == null && Sequence.GetCount() == 3)
		{
			Extra = Asn1Extension.GetInstance(Sequence[2]);
		}
		return Extra;
	}

	public override PdfObject GetContent()
	{
		return this.Sequence;
	}
}
