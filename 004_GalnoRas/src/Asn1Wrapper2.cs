/// <summary>
/// Holds one of two alternatives, an EnvelopedData or an EncryptedContentInfo, depending on which
/// constructor ran, and leaves the other field null. Create picks the alternative from the input's
/// runtime type. HasSequence, GetUnderlying and GetContent all test whether encryptedContentInfo is
/// set and otherwise fall back to the enveloped form.
/// </summary>
internal sealed class Asn1Wrapper2 : AsnEncodable, IAsn1Choice
{
    private readonly EnvelopedData envelopedData;
    private readonly EncryptedContentInfo encryptedContentInfo;

    public Asn1Wrapper2(EnvelopedData envelopedData) { this.envelopedData = envelopedData; }
    public Asn1Wrapper2(EncryptedContentInfo encryptedContentInfo) { this.encryptedContentInfo = encryptedContentInfo; }

    /// <summary>
    /// The checks run in order: a tagged object is always read as EnvelopedData, and any other
    /// unrecognised input falls through to EncryptedContentInfo.Parse.
    /// </summary>
    public static Asn1Wrapper2 Create(object obj)
    {
        if (obj is Asn1Wrapper2)
            return (Asn1Wrapper2)obj;
        if (obj is Asn1TaggedObject)
            return new Asn1Wrapper2(EnvelopedData.ParseTagged((Asn1TaggedObject)obj, false));
        if (obj is EncryptedContentInfo)
            return new Asn1Wrapper2((EncryptedContentInfo)obj);
        return new Asn1Wrapper2(EncryptedContentInfo.Parse(obj));
    }

    public bool HasSequence()
    {
        return encryptedContentInfo != null;
    }

    public AsnEncodable GetUnderlying()
    {
        if (encryptedContentInfo != null)
            return encryptedContentInfo;
        return envelopedData;
    }

    public override PdfObject GetContent()
    {
        if (encryptedContentInfo != null)
            return encryptedContentInfo.GetContent();
        return new ByteValueEntry(false, 0, (AsnEncodable)envelopedData);
    }
}
