using System;

internal sealed class RecipientIdentifier : AsnEncodable, IAsn1Choice
{
	// Fields
	private AsnEncodable id;
	
	
	// Constructors
	public RecipientIdentifier(IssuerAndSerialNumber id)
	{
		this.id = id;
	}
	
	public RecipientIdentifier(DerOctets2 id)
	{
		// The key identifier alternative is stored under tag number 0, matching
		// subjectKeyIdentifier [0] in the CHOICE.
		this.id = new ByteValueEntry(false, 0, (AsnEncodable) id);
	}
	
	public RecipientIdentifier(PdfObject id)
	{
		this.id = id;
	}
	
	
	// Methods
	public static RecipientIdentifier FromObject(object o)
	{
		// Null comes back as null and an existing instance comes back as is. Any other unlisted
		// type throws ArgumentException.
		if ((o == null) || (o is RecipientIdentifier))
		{
			return (RecipientIdentifier) o;
		}
		if (o is IssuerAndSerialNumber)
		{
			return new RecipientIdentifier((IssuerAndSerialNumber) o);
		}
		if (o is DerOctets2)
		{
			return new RecipientIdentifier((DerOctets2) o);
		}
		if (o is PdfObject)
		{
			return new RecipientIdentifier((PdfObject) o);
		}
        throw new ArgumentException("Illegal object in RecipientIdentifier: " + o.GetType().Name);
    }
	
	/// <summary>
	/// Return true if the key identifier option is set.
	/// </summary>
	public bool IsTagged()
	{
		return (this.id is Asn1TaggedObject);
	}
	
	/// <summary>
	/// Return the key identifier option or the issuer and serial number.
	/// </summary>
	public AsnEncodable Unwrap()
	{
		if ((this.id is Asn1TaggedObject))
		{
			return DerOctets2.GetInstance((Asn1TaggedObject)this.id, false);
		}
		// Any untagged value is read back as the issuer-and-serial-number alternative.
		return IssuerAndSerialNumber.FromObject(this.id);
	}
	
	/// <summary>
	/// Produce an object suitable for an Asn1OutputStream.
	/// </summary>
	/// <remarks>
	/// Produce an object suitable for an Asn1OutputStream.
	/// <pre>
	/// RecipientIdentifier ::= CHOICE {
	/// issuerAndSerialNumber IssuerAndSerialNumber,
	/// subjectKeyIdentifier [0] SubjectKeyIdentifier }
	/// SubjectKeyIdentifier ::= OCTET STRING
	/// </pre>
	/// </remarks>
	public override PdfObject GetContent()
	{
		return this.id.GetContent();
	}
}
