/// <summary>
/// Represents an ASN.1 tagged object whose constructors default to explicit tagging unless told
/// otherwise, passing everything to the base. For encoding 1 it builds the encoding itself and
/// hands every other encoding to the base. With implicit tagging the inner object is encoded
/// directly under this object's tag, or the given tag, in place of its own; with explicit tagging
/// the inner encoding is wrapped in a TaggedEncoding carrying that tag. ReplaceTag returns a new
/// instance that keeps the explicitness and base object but takes the new tag.
/// </summary>
internal sealed class PathFactory : TaggedObjectBase
{
    public PathFactory(int tagNo, Asn1Encodable obj)
        : base(true, tagNo, obj)
    {
    }

    public PathFactory(int tagClass, int tagNo, Asn1Encodable obj)
        : base(true, tagClass, tagNo, obj)
    {
    }

    public PathFactory(bool isExplicit, int tagNo, Asn1Encodable obj)
        : base(isExplicit, tagNo, obj)
    {
    }

    public PathFactory(bool isExplicit, int tagClass, int tagNo, Asn1Encodable obj)
        : base(isExplicit, tagClass, tagNo, obj)
    {
    }

    internal PathFactory(int explicitness, int tagClass, int tagNo, Asn1Encodable obj)
        : base(explicitness, tagClass, tagNo, obj)
    {
    }

    //----------------------------------------------------------------------

    internal override ByteIterator GetEncoding(int encoding)
    {
        if (1 != encoding)
        {
            return base.GetEncoding(encoding);
        }

        Asn1Object inner = GetBaseObject().ToAsn1Object();
        if (!this.IsExplicit())
        {
            return inner.GetEncoding(encoding, GetTagClass(), GetTagNo());
        }
        return new TaggedEncoding(GetTagClass(), GetTagNo(), inner.GetEncoding(encoding));
    }

    internal override ByteIterator GetEncoding(int encoding, int tagClass, int tagNo)
    {
        if (1 != encoding)
        {
            return base.GetEncoding(encoding, tagClass, tagNo);
        }

        Asn1Object inner = GetBaseObject().ToAsn1Object();
        if (!this.IsExplicit())
        {
            return inner.GetEncoding(encoding, tagClass, tagNo);
        }
        return new TaggedEncoding(tagClass, tagNo, inner.GetEncoding(encoding));
    }

    internal override Asn1Sequence RebuildConstructed(Asn1Object source)
    {
        return new DefiniteSequence((Asn1Encodable)source);
    }

    internal override Source2 ReplaceTag(int tagClass, int tagNo)
    {
        return new PathFactory(this.explicitness, tagClass, tagNo, this.baseObject);
    }
}
