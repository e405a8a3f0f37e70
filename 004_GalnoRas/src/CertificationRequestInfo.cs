/*
 * Holds the body of a certification request (version, subject name, subject public key info and
 * optional attributes) and encodes it as a DER sequence. It is built either directly from its
 * parts or, through FromObject, from an already parsed sequence. GetContent writes the fields in
 * the same positional order that the parsing constructor reads them.
 */
using System;

internal sealed class CertificationRequestInfo : AsnEncodable
{
	internal IssuerName Subject;

	internal KeyParameterPair2 SubjectPublicKeyInfo;

	internal Asn1Collection Attributes;

	internal OctetStringWrapper Version = new OctetStringWrapper(0);

	public CertificationRequestInfo(IssuerName subject, KeyParameterPair2 publicKeyInfo, Asn1Collection attributes)
	{
		Subject = subject;
		SubjectPublicKeyInfo = publicKeyInfo;
		Attributes = attributes;
		if (subject == null || Version == null || SubjectPublicKeyInfo == null)
		{
			throw new ArgumentException("Not all mandatory fields set in CertificationRequestInfo generator.");
		}
	}

	/// <summary>
	/// Reads fields by position: 0 is the version, 1 the subject and 2 the key info. A fourth
	/// element, when present, is a tagged entry whose contents become the attributes collection.
	/// </summary>
	private CertificationRequestInfo(EncodableSequence seq)
	{
		Version = (OctetStringWrapper)seq[0];
		Subject = IssuerName.FromObject(seq[1]);
		SubjectPublicKeyInfo = KeyParameterPair2.FromObject(seq[2]);
		if (seq.GetCount() > 3)
		{
			ByteValueEntry entry = (ByteValueEntry)seq[3];
			Attributes = Asn1Collection.GetInstance(entry, false);
		}
		if (Subject == null || Version == null || SubjectPublicKeyInfo == null)
		{
			throw new ArgumentException("Not all mandatory fields set in CertificationRequestInfo generator.");
		}
	}

	public static CertificationRequestInfo FromObject(object obj)
	{
		if (obj is CertificationRequestInfo)
		{
			return (CertificationRequestInfo)obj;
		}
		if (obj is EncodableSequence)
		{
			return new CertificationRequestInfo((EncodableSequence)obj);
		}
		throw new ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
	}

	public OctetStringWrapper GetVersion()
	{
		return Version;
	}

	public IssuerName GetSubject()
	{
		return Subject;
	}

	public KeyParameterPair2 GetPublicKeyInfo()
	{
		return SubjectPublicKeyInfo;
	}

	public Asn1Collection GetAttributes()
	{
		return Attributes;
	}

	public override PdfObject GetContent()
	{
		AsnEncodable[] elements = new AsnEncodable[3] { Version, Subject, SubjectPublicKeyInfo };
		ItemList itemList = new ItemList(elements);
		// Attributes are emitted only when set, as an element tagged 0, so a request without
		// attributes encodes as a three-element sequence.
		if (Attributes != null)
		{
			ItemList target = itemList;
			AsnEncodable[] extra = new AsnEncodable[1]
			{
				new ByteValueEntry(false, 0, Attributes)
			};
			target.AddRange(extra);
		}
		return new DerSequence(itemList);
	}
}
