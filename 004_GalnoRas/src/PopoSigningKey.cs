/*
 * Parses and rebuilds an ASN.1 structure made of an optional tag-0 sender element, a public key
 * value and a bit-string signature. FromObject and FromTagged feed the private sequence
 * constructor, and GetContent writes the fields back out in the same order as a DER sequence.
 */
using System;

internal sealed class PopoSigningKey : AsnEncodable
{
	private readonly AuthInfoSequence authInfoFromTag;

	private readonly CssValueTerm pubKeyFromRecord;

	private readonly DerBitString signatureFromRecord;

	private PopoSigningKey(EncodableSequence seq)
	{
		// num is the read position in seq; the optional tagged element moves it to 1, so the key
		// and signature are read at indexes 0 and 1, or 1 and 2.
		int num = 0;
		if (seq[num] is Asn1TaggedObject asn1TaggedObject)
		{
			num++;
			// Any tagged element whose Size is not zero is rejected.
			if (asn1TaggedObject.Size != 0)
			{
				throw new ArgumentException("Unknown PopoSigningKeyInput tag: " + asn1TaggedObject.Size, "seq");
			}
			this.authInfoFromTag = AuthInfoSequence.GetInstance(asn1TaggedObject.GetBaseObject());
		}
		this.pubKeyFromRecord = CssValueTerm.CreateFromObject(seq[num++]);
		this.signatureFromRecord = DerBitString.GetInstance((object)seq[num]);
	}

	public PopoSigningKey(AuthInfoSequence authInfo, CssValueTerm publicKey, DerBitString signature)
	{
		this.authInfoFromTag = authInfo;
		this.pubKeyFromRecord = publicKey;
		this.signatureFromRecord = signature;
	}

	public static PopoSigningKey FromObject(object obj)
	{
		// A null obj fails both type tests and reaches obj.GetType(), which throws
		// NullReferenceException.
		if (obj is PopoSigningKey)
		{
			return (PopoSigningKey)obj;
		}
		if (obj is EncodableSequence)
		{
			return new PopoSigningKey((EncodableSequence)obj);
		}
		throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
	}

	public static PopoSigningKey FromTagged(Asn1TaggedObject tagObj, bool explicitly)
	{
		return PopoSigningKey.FromObject(EncodableSequence.FromParser(tagObj, explicitly));
	}

	public AuthInfoSequence GetSender()
	{
		return this.authInfoFromTag;
	}

	public CssValueTerm GetPublicKey()
	{
		return this.pubKeyFromRecord;
	}

	public DerBitString GetAlgorithm()
	{
		return this.signatureFromRecord;
	}

	public override PdfObject GetContent()
	{
		ItemList items = new ItemList(new AsnEncodable[0]);
		if (this.authInfoFromTag != null)
		{
			// The sender is left out when null; otherwise it is written under tag 0, the only tag
			// the parsing constructor accepts.
			items.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 0, this.authInfoFromTag) });
		}
		items.AddRange(new AsnEncodable[] { this.pubKeyFromRecord });
		items.AddRange(new AsnEncodable[] { this.signatureFromRecord });
		return new DerSequence(items);
	}
}
