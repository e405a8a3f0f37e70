/*
 * Holds a content-info structure plus an optional algorithm, source and certificate set, and
 * rebuilds them as one sequence. The static factories turn an existing instance, a plain object or
 * tagged content into an instance through ValueList2. GetAlgorithm and GetDigest reach into the
 * content via ReadContentNode. It checks that the outer type is signed data and the inner type is
 * encapsulated data before parsing the inner content, and a mismatch throws
 * InvalidOperationException.
 */
using System;

internal sealed class ContentInformation : DocumentHandleBase
{
    private readonly Binding algorithm;
    private readonly BoundSource source;
    private readonly ValueList2 certificates;
    private readonly ContentSource2 contentInfo;

    public ContentInformation(Binding algorithm, Asn1Set[] certificates, ContentSource2 contentInfo) : this(algorithm, null, certificates, contentInfo)
    {
    }

    public ContentInformation(ContentSource2 contentInfo) : this(null, null, null, contentInfo)
    {
    }

    public ContentInformation(Binding algorithm, BoundSource source, Asn1Set[] certificates, ContentSource2 contentInfo)
    {
        this.algorithm = algorithm;
        this.source = source;
        // Null means no certificates were given; GetFirstCertificate then returns null, as it does
        // for an empty set.
        this.certificates = certificates == null ? null : new ItemList2(certificates);
        // The content info is the only required argument; null throws ArgumentNullException.
        if (contentInfo == null)
            throw new ArgumentNullException("signedData");
        this.contentInfo = contentInfo;
    }

    public static ContentInformation FromObject(object value)
    {
        if (value == null)
            return null;
        // An existing instance is returned as is, not wrapped again.
        ContentInformation info = value as ContentInformation;
        if (info != null)
            return info;
        return new ContentInformation(ValueList2.GetInstance(value));
    }

    public static ContentInformation FromContent(ValueSource2 source, bool isExplicit)
    {
        return new ContentInformation(ValueList2.GetInstance(source, isExplicit));
    }

    public static ContentInformation FromEncodedContent(ValueSource2 source, bool isExplicit)
    {
        return new ContentInformation(ValueList2.GetEncodedInstance(source, isExplicit));
    }

    public Binding GetAlgorithm()
    {
        // A stored algorithm wins. Otherwise it is parsed from the content on every call, which
        // throws when the content does not nest as ReadContentNode expects.
        return algorithm != null ? algorithm : this.ReadContentNode().GetResolver().GetDigestAlgorithm();
    }

    public byte[] GetDigest()
    {
        return this.ReadContentNode().GetResolver().GetDigest();
    }

    private ContextNode ReadContentNode()
    {
        if (!ContentTypes.SignedData.Matches(this.contentInfo.GetContentType()))
            throw new InvalidOperationException("signed content type mismatch");

        ContentSource2 content = FieldOutput.GetInstance(this.contentInfo.GetContent()).GetContentInfo();
        if (!StyleKeys.EncapsulatedData.Matches(content.GetContentType()))
            throw new InvalidOperationException("unable to recover PKCS7 object");

        return ContextNode.Wrap(Asn1Factory.Create(content.GetContent()).ReadObject());
    }

    public Binding GetRawAlgorithm()
    {
        // Unlike GetAlgorithm, this never falls back to the content and may return null.
        return this.algorithm;
    }

    public Asn1Set GetFirstCertificate()
    {
        if (this.certificates == null || this.certificates.Count == 0)
            return null;
        return Asn1Set.FromObject(this.certificates[0]);
    }

    public ContentSource2 GetContentInfo()
    {
        return this.contentInfo;
    }

    public override Asn1Object GetDataHandle()
    {
        // Fields 0 to 2 are added under those tag numbers, ahead of the untagged content info.
        ItemList items = new ItemList(4);
        items.Add(false, 0, this.algorithm);
        items.Add(false, 1, this.source);
        items.Add(false, 2, this.certificates);
        items.Add(this.contentInfo);
        return new ItemList2(items);
    }
}
