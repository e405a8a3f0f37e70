/*
 * Represents the CMS KeyAgreeRecipientIdentifier choice. It holds either an issuer and serial
 * number or a recipient key identifier, depending on which constructor ran. GetContent encodes
 * whichever one is set.
 */
using Aspose.Zip;
using System;

internal sealed class KeyAgreeRecipientId : AsnEncodable, IAsn1Choice
{
	private readonly IssuerAndSerialNumber issuerAndSerial;

	private readonly RecipientKeyIdentifier recipientKey;

	public KeyAgreeRecipientId(IssuerAndSerialNumber issuerAndSerial)
	{
		this.issuerAndSerial = issuerAndSerial;
	}

	public KeyAgreeRecipientId(RecipientKeyIdentifier recipientKey)
	{
		this.recipientKey = recipientKey;
	}

	public static KeyAgreeRecipientId FromInfo(Asn1TaggedObject obj, bool explicitly)
	{
		return FromObject(EncodableSequence.FromParser(obj, explicitly));
	}

	public static KeyAgreeRecipientId FromObject(object obj)
	{
		// A null or an existing instance is returned as it is. A sequence gives the
		// issuer-and-serial form. A tagged object whose Size() is 0 gives the key identifier form,
		// read non-explicitly, and anything else throws.
		if (obj != null && !(obj is KeyAgreeRecipientId))
		{
			if (obj is EncodableSequence)
			{
				return new KeyAgreeRecipientId(IssuerAndSerialNumber.FromObject(obj));
			}
			if (obj is Asn1TaggedObject && ((Asn1TaggedObject)obj).Size() == 0)
			{
				return new KeyAgreeRecipientId(RecipientKeyIdentifier.FromTagged((Asn1TaggedObject)obj, false));
			}
			throw new ArgumentException("Invalid KeyAgreeRecipientIdentifier: " + obj.GetType().FullName, "obj");
		}
		return (KeyAgreeRecipientId)obj;
	}

	/// <summary>
	/// Returns the issuer-and-serial alternative, which is null when the instance was built from a
	/// key identifier.
	/// </summary>
	public IssuerAndSerialNumber SubjectKeyIdentifier()
	{
		return issuerAndSerial;
	}

	public RecipientKeyIdentifier IssuerAndSerial()
	{
		return recipientKey;
	}

	public override PdfObject GetContent()
	{
		if (issuerAndSerial != null)
		{
			return issuerAndSerial.GetContent();
		}
		// The key identifier is wrapped in a ByteValueEntry built with false and 0.
		return new ByteValueEntry(false, 0, (AsnEncodable)recipientKey);
	}
}
