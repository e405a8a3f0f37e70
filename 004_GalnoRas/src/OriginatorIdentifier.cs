/*
 * Holds one of several ASN.1 forms as a single choice value. An issuer and serial number or an
 * already tagged object is stored as given, while a subject key identifier or a public key is
 * wrapped in a ByteValueEntry numbered 0 or 1. FromObject routes an arbitrary object to the
 * matching constructor. The getters check the stored value's type and Size() to return the
 * requested form or null, and GetContent delegates to the stored value.
 */
using System;

internal sealed class OriginatorIdentifier : AsnEncodable, IAsn1Choice
{
    private AsnEncodable identifier;

    public OriginatorIdentifier(IssuerAndSerialNumber value)
    {
        this.identifier = value;
    }

    public OriginatorIdentifier(SubjectKeyIdentifierValue value)
    {
        // Number 0 marks this alternative; GetOriginatorKey looks for a tagged value whose Size()
        // is 0.
        this.identifier = new ByteValueEntry(false, 0, (AsnEncodable) value);
    }

    public OriginatorIdentifier(OriginatorPublicKey value)
    {
        // Number 1 marks this alternative; GetIssuerAndSerialNumber looks for a tagged value whose
        // Size() is 1.
        this.identifier = new ByteValueEntry(false, 1, (AsnEncodable) value);
    }

    [Obsolete("Use more specific version")]
    public OriginatorIdentifier(PdfObject value)
    {
        this.identifier = value;
    }

    private OriginatorIdentifier(Asn1TaggedObject value)
    {
        this.identifier = value;
    }

    public static OriginatorIdentifier FromTagged(Asn1TaggedObject obj, bool isExplicit)
    {
        // Only explicit tagging is accepted. The base object is then passed through FromObject, so
        // it may be any form that method accepts.
        if (!isExplicit)
            throw new ArgumentException("Can't implicitly tag OriginatorIdentifierOrKey");
        return OriginatorIdentifier.FromObject((object) obj.GetBaseObject());
    }

    /// <summary>
    /// Return an OriginatorIdentifierOrKey object from the given object.
    /// 
    /// Accepted inputs:
    /// 
    /// OriginatorIdentifierOrKey object
    /// SubjectKeyIdentifier object
    /// IssuerAndSerialNumber object
    /// OriginatorPublicKey object
    /// Asn1TaggedObject (tagged explicitly) that can be converted into one of the above
    /// </summary>
    /// <param name="obj">object to be converted.</param>
    /// <returns>a new OriginatorIdentifierOrKey instance, or null.</returns>
    public static OriginatorIdentifier FromObject(object obj)
    {
        // Null and existing instances are returned as they are, so FromObject(null) yields null
        // rather than throwing.
        if (obj == null || obj is OriginatorIdentifier)
            return (OriginatorIdentifier) obj;
        if (obj is IssuerAndSerialNumber)
            return new OriginatorIdentifier((IssuerAndSerialNumber) obj);
        if (obj is SubjectKeyIdentifierValue)
            return new OriginatorIdentifier((SubjectKeyIdentifierValue) obj);
        if (obj is OriginatorPublicKey)
            return new OriginatorIdentifier((OriginatorPublicKey) obj);
        // A tagged object is stored as it is, keeping its own number for the getters to check.
        if (obj is Asn1TaggedObject)
            return new OriginatorIdentifier((Asn1TaggedObject) obj);
        // Any other type throws, and the message names the runtime type.
        throw new ArgumentException("Invalid OriginatorIdentifierOrKey: " + obj.GetType().Name);
    }

    public override PdfObject GetContent()
    {
        return this.identifier.GetContent();
    }

    public AsnEncodable GetIdentifier()
    {
        return this.identifier;
    }

    public IssuerAndSerialNumber GetPublicKey()
    {
        // Returns the stored value only when it is an IssuerAndSerialNumber; otherwise returns
        // null.
        if (this.identifier is IssuerAndSerialNumber)
            return (IssuerAndSerialNumber) this.identifier;
        return (IssuerAndSerialNumber) null;
    }

    public SubjectKeyIdentifierValue GetOriginatorKey()
    {
        // Only a tagged value whose Size() is 0 is converted, through FromExtension; anything else
        // yields null.
        if (this.identifier is Asn1TaggedObject && ((Asn1TaggedObject) this.identifier).Size() == 0)
            return SubjectKeyIdentifierValue.FromExtension((Asn1TaggedObject) this.identifier, false);
        return (SubjectKeyIdentifierValue) null;
    }

    public OriginatorPublicKey GetSubjectKeyIdentifier()
    {
        // Delegates to GetIssuerAndSerialNumber, so both methods return the same
        // OriginatorPublicKey or null.
        return this.GetIssuerAndSerialNumber();
    }

    public OriginatorPublicKey GetIssuerAndSerialNumber()
    {
        // A tagged value whose Size() is 1 is converted to an OriginatorPublicKey; any other value
        // yields null.
        if (this.identifier is Asn1TaggedObject && ((Asn1TaggedObject) this.identifier).Size() == 1)
            return OriginatorPublicKey.FromCertificate((Asn1TaggedObject) this.identifier, false);
        return (OriginatorPublicKey) null;
    }
}
