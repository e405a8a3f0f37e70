/*
 * Holds one of two alternatives, an issuer-and-serial sequence or a subject key identifier, and
 * converts between that choice and a tagged form. Parsing picks the field by the entry's Size(),
 * and GetContent writes entry 0 or 1.
 */
using System;

internal sealed class SignerIdentifier2 : AsnEncodable
{
	private EncodableSequence issuerAndSerial;

	private TripleValue subjectKeyIdentifier;

	private SignerIdentifier2(object obj)
	{
		EncodableSequence sequence = (EncodableSequence)obj;
		ByteValueEntry entry = (ByteValueEntry)(object)sequence[0];
		// Size() 0 fills issuerAndSerial and 1 fills subjectKeyIdentifier, so exactly one field is
		// set. Any other value throws.
		if (entry.Size() == 0)
		{
			issuerAndSerial = EncodableSequence.FromParser((Asn1TaggedObject)entry, true);
		}
		else
		{
			if (entry.Size() != 1)
			{
				throw new ArgumentException("illegal tag.", "obj");
			}
			subjectKeyIdentifier = TripleValue.FromObject(entry);
		}
	}

	public SignerIdentifier2(EncodableSequence issuerName)
	{
		issuerAndSerial = issuerName;
	}

	public SignerIdentifier2(TripleValue baseCertificateID)
	{
		subjectKeyIdentifier = baseCertificateID;
	}

	public static SignerIdentifier2 GetInstance(object obj)
	{
		// Null passes through as null and an existing instance is returned unchanged. Only an
		// EncodableSequence is parsed.
		if (obj == null || obj is SignerIdentifier2)
		{
			return (SignerIdentifier2)obj;
		}
		if (obj is EncodableSequence)
		{
			return new SignerIdentifier2(obj);
		}
		throw new ArgumentException("Unknown object in 'SignerAttribute' factory: " + obj.GetType().Name, "obj");
	}

	public EncodableSequence GetIssuerAndSerial()
	{
		return issuerAndSerial;
	}

	public TripleValue GetSubjectKeyIdentifier()
	{
		return subjectKeyIdentifier;
	}

	public override PdfObject GetContent()
	{
		ItemList itemList = new ItemList(Array.Empty<AsnEncodable>());
		// issuerAndSerial takes precedence. Otherwise the subject key identifier is written under
		// 1.
		if (issuerAndSerial != null)
		{
			itemList.AddRange(new AsnEncodable[] { new ByteValueEntry(0, issuerAndSerial) });
		}
		else
		{
			itemList.AddRange(new AsnEncodable[] { new ByteValueEntry(1, subjectKeyIdentifier) });
		}
		return new DerSequence(itemList);
	}
}
