/*
 * Holds a sequence of CertificateRequest items as an EncodableSequence, either built from an array
 * through DerSequence or wrapped around an existing sequence by GetInstance; ToArray turns each
 * element back into a request with CertificateRequest.FromObject, and GetContent hands out the
 * held sequence.
 */
using System;

/// <summary>
/// Wraps a sequence of certificate request entries.
/// </summary>
internal sealed class Asn1Sequence2 : AsnEncodable
{
	private readonly EncodableSequence literal;

	public Asn1Sequence2(params CertificateRequest[] v)
	{
		literal = new DerSequence(v);
	}

	private Asn1Sequence2(EncodableSequence a)
	{
		literal = a;
	}

	public static Asn1Sequence2 GetInstance(object obj)
	{
		if (obj == null)
		{
			return null;
		}

		// An existing wrapper is returned as it is, so repeated calls never nest wrappers.
		if (obj is Asn1Sequence2)
		{
			return (Asn1Sequence2)obj;
		}

		if (obj is EncodableSequence)
		{
			return new Asn1Sequence2((EncodableSequence)obj);
		}

		throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
	}

	public CertificateRequest[] ToArray()
	{
		CertificateRequest[] m = new CertificateRequest[literal.GetCount()];

		for (int i = 0; i != m.Length; ++i)
		{
			m[i] = CertificateRequest.FromObject(literal[i]);
		}

		return m;
	}

	public override PdfObject GetContent()
	{
		return literal;
	}
}
