/*
 * Represents an ASN.1 choice holding either a version 3 certificate structure or a holder value,
 * depending on which constructor ran. GetInstance returns an existing instance as is, or builds
 * one from a sequence or a tagged object. GetContent encodes the holder when present and the
 * certificate otherwise.
 */
using System;

internal sealed class V3Certificate : AsnEncodable, IAsn1Choice
{
	private readonly CertificateEntry2 certificate;
	private readonly TripleValue holder;

	public V3Certificate(TripleValue x)
	{
		holder = x;
	}

	public V3Certificate(CertificateEntry2 x)
	{
		if (x.busi() != 3)
		{
			throw new ArgumentException("only version 3 certificates allowed", "x509v3PKCert");
		}

		certificate = x;
	}

	public static V3Certificate GetInstance(object obj)
	{
		if (obj is V3Certificate)
		{
			return (V3Certificate)obj;
		}
		if (obj is EncodableSequence)
		{
			return new V3Certificate(CertificateEntry2.bush(obj));
		}
		if (obj is Asn1TaggedObject)
		{
			return new V3Certificate(TripleValue.FromObject(((Asn1TaggedObject)obj).GetBaseObject()));
		}

		throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
	}

	public bool HasCertificate()
	{
		return certificate != null;
	}

	public CertificateEntry2 GetCertificateStructure()
	{
		return certificate;
	}

	public TripleValue GetCertificateHolder()
	{
		return holder;
	}

	/// <summary>
	/// The holder is wrapped in a ByteValueEntry with arguments true and 1, while the certificate's
	/// own content is returned unwrapped.
	/// </summary>
	public override PdfObject GetContent()
	{
		if (holder != null)
		{
			return new ByteValueEntry(true, 1, holder);
		}

		return certificate.GetContent();
	}
}
