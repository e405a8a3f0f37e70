/*
 * Holds one ASN.1 structure made of up to five optional, implicitly tagged fields followed by one
 * required bit string. An instance is built either by Parse, which reads an encoded sequence
 * through the private constructor, or directly from values through the public constructor.
 * GetContent writes the fields back as a DER sequence in the same order the parser reads them:
 * tagged fields 0 to 4 first, then the untagged value.
 */
using System;

internal sealed class EncryptedContentInfo
	: AsnEncodable
{
	/// <summary>
	/// The five tagged fields stay null when their element is absent from the parsed sequence or
	/// was passed as null.
	/// </summary>
	private readonly CssValueTerm contentType;
	private readonly CssValueTerm encryptionAlgorithm;
	private readonly DerBitString parameters;
	private readonly CssValueTerm unprotectedAttributes;
	private readonly DerOctets2 recipientInfo;
	private readonly DerBitString encryptedValue;

	private EncryptedContentInfo(EncodableSequence seq)
	{
		int index = 0;
		// Leading tagged elements are consumed one by one; the loop stops at the first element
		// that is not an Asn1TaggedObject, and that element is taken as the encrypted value.
		for (; seq[index] is Asn1TaggedObject; index++)
		{
			Asn1TaggedObject tagged = (Asn1TaggedObject)seq[index];
			// A tagged element whose Size is outside 0 to 4 is skipped with no error, and a
			// repeated value overwrites the field set before it.
			switch (tagged.Size)
			{
				case 0:
					this.contentType = CssValueTerm.CreateFromTerm(tagged, false);
					break;
				case 1:
					this.encryptionAlgorithm = CssValueTerm.CreateFromTerm(tagged, false);
					break;
				case 2:
					this.parameters = DerBitString.GetInstance(tagged, false);
					break;
				case 3:
					this.unprotectedAttributes = CssValueTerm.CreateFromTerm(tagged, false);
					break;
				case 4:
					this.recipientInfo = DerOctets2.GetInstance(tagged, false);
					break;
			}
		}

		// Elements after the first untagged one are never read.
		this.encryptedValue = DerBitString.GetInstance((object)seq[index]);
	}

	public EncryptedContentInfo(CssValueTerm contentType, CssValueTerm encryptionAlgorithm, DerBitString parameters, CssValueTerm unprotectedAttributes, DerOctets2 recipientInfo, DerBitString encValue)
	{
		// Only the encrypted value is required; every other argument may be null and is then left
		// out of the encoding.
		if (encValue == null)
		{
			throw new ArgumentNullException("encValue");
		}

		this.contentType = contentType;
		this.encryptionAlgorithm = encryptionAlgorithm;
		this.parameters = parameters;
		this.unprotectedAttributes = unprotectedAttributes;
		this.recipientInfo = recipientInfo;
		this.encryptedValue = encValue;
	}

	/// <summary>
	/// An existing instance is returned as is, null gives null, and anything else goes through
	/// EncodableSequence.FromObject and the sequence constructor.
	/// </summary>
	public static EncryptedContentInfo Parse(object obj)
	{
		if (obj is EncryptedContentInfo)
			return (EncryptedContentInfo)obj;
		if (obj != null)
			return new EncryptedContentInfo(EncodableSequence.FromObject(obj));

		return null;
	}

	public CssValueTerm GetContentType()
	{
		return this.contentType;
	}

	public CssValueTerm GetEncryptionAlgorithm()
	{
		return this.encryptionAlgorithm;
	}

	public DerBitString GetParameters()
	{
		return this.parameters;
	}

	public CssValueTerm GetUnprotectedAttributes()
	{
		return this.unprotectedAttributes;
	}

	public DerOctets2 GetRecipientInfo()
	{
		return this.recipientInfo;
	}

	public DerBitString GetEncryptedValue()
	{
		return this.encryptedValue;
	}

	public override PdfObject GetContent()
	{
		// The calls run in tag order 0 to 4, so re-parsing the output meets the tagged items
		// before the untagged value, as the parser requires.
		ItemList v = new ItemList(new AsnEncodable[0]);

		AddOptional(v, 0, this.contentType);
		AddOptional(v, 1, this.encryptionAlgorithm);
		AddOptional(v, 2, this.parameters);
		AddOptional(v, 3, this.unprotectedAttributes);
		AddOptional(v, 4, this.recipientInfo);

		v.AddRange(new AsnEncodable[] { this.encryptedValue });

		return new DerSequence(v);
	}

	/// <summary>
	/// Null values are skipped; others are wrapped in a ByteValueEntry with tagNo and the flag
	/// false, matching the false passed when parsing.
	/// </summary>
	private void AddOptional(ItemList v, int tagNo, AsnEncodable obj)
	{
		if (obj != null)
		{
			v.AddRange(new AsnEncodable[] { new ByteValueEntry(false, tagNo, obj) });
		}
	}
}
