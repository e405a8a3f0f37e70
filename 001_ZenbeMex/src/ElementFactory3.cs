/// <summary>
/// Wraps an ASN.1 object under a tag. In the implicit case the inner object's own tag is replaced;
/// in the explicit case the inner object's complete encoding is enclosed inside the tag. Each
/// encoding method fetches the base object as an Asn1Object and chooses by IsExplicit. Implicit
/// cases ask the inner object to encode itself at the given tag, while explicit cases build a
/// CellImpl or RunImpl around the inner object's own encoding.
/// </summary>
internal class ElementFactory3 : Source2
{
    /// <summary>
    /// The constructors that take no explicitness argument default to explicit tagging.
    /// </summary>
    public ElementFactory3(int tagNo, Asn1Encodable obj)
        : base(true, tagNo, obj)
    {
    }

    public ElementFactory3(int tagClass, int tagNo, Asn1Encodable obj)
        : base(true, tagClass, tagNo, obj)
    {
    }

    public ElementFactory3(bool isExplicit, int tagNo, Asn1Encodable obj)
        : base(isExplicit, tagNo, obj)
    {
    }

    public ElementFactory3(bool isExplicit, int tagClass, int tagNo, Asn1Encodable obj)
        : base(isExplicit, tagClass, tagNo, obj)
    {
    }

    internal ElementFactory3(int explicitness, int tagClass, int tagNo, Asn1Encodable obj)
        : base(explicitness, tagClass, tagNo, obj)
    {
    }

    internal override ByteIterator CreateCell(int encoding)
    {
        // Any encoding the caller passes is replaced by 3, so the inner object is always encoded
        // with that setting, in both the implicit and explicit branches.
        encoding = 3;
        Asn1Object inner = GetBaseObject().ToAsn1Object();
        if (!this.IsExplicit()) return inner.CreateCellAt(encoding, GetTagClass(), GetTagNo());
        return new CellImpl(GetTagClass(), GetTagNo(), inner.CreateCell(encoding));
    }

    internal override ByteIterator CreateCellAt(int encoding, int tagClass, int tagNo)
    {
        encoding = 3;
        Asn1Object inner = GetBaseObject().ToAsn1Object();
        if (!this.IsExplicit()) return inner.CreateCellAt(encoding, tagClass, tagNo);
        return new CellImpl(tagClass, tagNo, inner.CreateCell(encoding));
    }

    /// <summary>
    /// Makes the same implicit-or-explicit choice as CreateCell, but takes no encoding argument.
    /// </summary>
    internal sealed override OrderedKey CreateRun()
    {
        Asn1Object inner = GetBaseObject().ToAsn1Object();
        if (!this.IsExplicit()) return inner.CreateRunAt(GetTagClass(), GetTagNo());
        return new RunImpl(GetTagClass(), GetTagNo(), inner.CreateRun());
    }

    internal sealed override OrderedKey CreateRunAt(int tagClass, int tagNo)
    {
        Asn1Object inner = GetBaseObject().ToAsn1Object();
        if (!this.IsExplicit()) return inner.CreateRunAt(tagClass, tagNo);
        return new RunImpl(tagClass, tagNo, inner.CreateRun());
    }

    /// <summary>
    /// The given object is wrapped as the single element of a DerSequence.
    /// </summary>
    internal override Asn1Sequence CreateCodec(Asn1Object obj)
    {
        return new DerSequence((Asn1Encodable) obj);
    }

    /// <summary>
    /// Copies explicitness and the base object into a new instance under the new tag class and
    /// number, leaving this instance unchanged.
    /// </summary>
    internal override Source2 WithOffset(int tagClass, int tagNo)
    {
        return new ElementFactory3(explicitness, tagClass, tagNo, baseObject);
    }
}
