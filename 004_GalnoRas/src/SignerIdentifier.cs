using System;

/// <summary>
/// The SignerIdentifier object.
/// <pre>
/// SignerIdentifier ::= CHOICE {
/// 		issuerAndSerialNumber IssuerAndSerialNumber,
/// 		subjectKeyIdentifier [0] SubjectKeyIdentifier }
/// </pre>
/// </summary>
internal sealed class SignerIdentifier : AsnEncodable, IAsn1Choice
{
	private AsnEncodable id;

	/// <summary>
	/// Initializes a new instance of the <see cref="SignerIdentifier"/> class.
	/// </summary>
	/// <param name="object">The object.</param>
	public SignerIdentifier(IssuerAndSerialNumber @object)
	{
		this.id = @object;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SignerIdentifier"/> class.
	/// </summary>
	/// <param name="object">The object.</param>
	public SignerIdentifier(DerOctets2 @object)
	{
		// Wraps the key identifier under tag 0, matching the [0] alternative in the definition
		// above.
		this.id = new ByteValueEntry(false, 0, @object);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SignerIdentifier"/> class.
	/// </summary>
	/// <param name="object">The object.</param>
	public SignerIdentifier(PdfObject @object)
	{
		this.id = @object;
	}

	/// <summary>
	/// Get an instance from an object.
	/// </summary>
	/// <param name="object">The object.</param>
	/// <returns>The <see cref="SignerIdentifier"/>.</returns>
	/// <exception cref="System.ArgumentException">Illegal object in SignerIdentifier: " + object.GetType().Name</exception>
	public static SignerIdentifier Parse(object @object)
	{
		// A null argument returns null, and an existing instance is returned as is.
		if (@object == null || @object is SignerIdentifier)
			return (SignerIdentifier)@object;
		else if (@object is IssuerAndSerialNumber)
			return new SignerIdentifier((IssuerAndSerialNumber)@object);
		else if (@object is DerOctets2)
			return new SignerIdentifier((DerOctets2)@object);
		else if (@object is PdfObject)
			return new SignerIdentifier((PdfObject)@object);
		// The argument is not null here because null was handled by the first branch.
		throw new ArgumentException("Illegal object in SignerIdentifier: " + @object.GetType().Name);
	}

	/// <summary>
	/// Determines whether the identifier is a tagged object.
	/// </summary>
	public bool HasIssuerAndSerial()
	{
		// Only tests whether the stored value is a tagged object.
		return id is Asn1TaggedObject;
	}

	/// <summary>
	/// Gets the identifier.
	/// </summary>
	public AsnEncodable GetIdentifier()
	{
		// A tagged value is unwrapped to the octet string it carries, and any other value is
		// returned as stored.
		if (id is Asn1TaggedObject)
			return DerOctets2.GetInstance((Asn1TaggedObject)id, false);
		return id;
	}

	/// <summary>
	/// Produce an object suitable for an Asn1OutputStream.
	/// </summary>
	public override PdfObject GetContent()
	{
		// Encoding is delegated to whichever alternative was stored, so the choice adds no wrapper
		// of its own.
		return id.GetContent();
	}
}
