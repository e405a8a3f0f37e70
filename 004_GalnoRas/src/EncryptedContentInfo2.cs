/*
 * Holds an ASN.1 structure of content type, encryption algorithm and optional encrypted octets. It
 * is built either from those parts or from a parsed sequence, and GetContent writes it back out as
 * a BER sequence. FromObject passes an existing instance or null straight through, parses an
 * EncodableSequence, and throws ArgumentException for any other type.
 */
using System;
using System.Runtime;

internal sealed class EncryptedContentInfo2 : AsnEncodable
{
	private ObjectIdentifier contentType;

	private CssValueTerm encryptionAlgorithm;

	private DerOctets2 encryptedContent;

	public EncryptedContentInfo2(ObjectIdentifier contentType, CssValueTerm encryptionAlgorithm, DerOctets2 encryptedContent)
	{
		this.contentType = contentType;
		this.encryptionAlgorithm = encryptionAlgorithm;
		this.encryptedContent = encryptedContent;
	}

	public EncryptedContentInfo2(EncodableSequence sequence)
	{
		this.contentType = (ObjectIdentifier)(object)sequence[0];
		this.encryptionAlgorithm = CssValueTerm.CreateFromObject(sequence[1]);
		// Only two elements are required; without a third, encryptedContent stays null and
		// GetContent leaves it out.
		if (sequence.GetCount() > 2)
		{
			this.encryptedContent = DerOctets2.GetInstance((Asn1TaggedObject)(object)sequence[2], false);
		}
	}

	public static EncryptedContentInfo2 FromObject(object value)
	{
		if (value != null && !(value is EncryptedContentInfo2))
		{
			if (value is EncodableSequence)
			{
				return new EncryptedContentInfo2((EncodableSequence)value);
			}
			throw new ArgumentException("Invalid EncryptedContentInfo: " + value.GetType().Name);
		}
		return (EncryptedContentInfo2)value;
	}

	public ObjectIdentifier GetContentType()
	{
		return this.contentType;
	}

	public CssValueTerm GetEncryptionAlgorithm()
	{
		return this.encryptionAlgorithm;
	}

	public DerOctets2 GetUnprotectedAttributes()
	{
		return this.encryptedContent;
	}

	public override PdfObject GetContent()
	{
		ItemList items = new ItemList(new AsnEncodable[] { this.contentType, this.encryptionAlgorithm });
		if (this.encryptedContent != null)
		{
			// The octets are wrapped in a ListSerializer built with false and 0 before being
			// appended, matching the tagged object that the sequence constructor reads at index 2.
			AsnEncodable[] tagged = new AsnEncodable[] { new ListSerializer(false, 0, this.encryptedContent) };
			items.AddRange(tagged);
		}
		return new BerSequence(items);
	}
}
