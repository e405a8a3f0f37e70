/// <summary>
/// A tagged ASN.1 value that builds its encoded layout from the object returned by
/// GetBaseObject().GetDataHandle(). For any encoding other than 3, it forces encoding 2. An
/// implicit tag asks the inner object to lay itself out under the tag class and number, while an
/// explicit tag wraps the inner layout in a TaggedLayout. Encoding 3 is left to ExplicitTag.
/// </summary>
internal class PageLayoutAdapter : ExplicitTag
{
    public PageLayoutAdapter(int tagNumber, DocumentHandleBase content) : base(tagNumber, content) { }

    public PageLayoutAdapter(int tagClass, int tagNumber, DocumentHandleBase content) : base(tagClass, tagNumber, content) { }

    public PageLayoutAdapter(bool isExplicit, int tagNumber, DocumentHandleBase content) : base(isExplicit, tagNumber, content) { }

    public PageLayoutAdapter(bool isExplicit, int tagClass, int tagNumber, DocumentHandleBase content) : base(isExplicit, tagClass, tagNumber, content) { }

    internal PageLayoutAdapter(int explicitness, int tagClass, int tagNumber, DocumentHandleBase content) : base(explicitness, tagClass, tagNumber, content) { }

    internal override IWeighted CreateLayout(int encoding)
    {
        // For example, encoding 1 becomes 2, so the inner value is always laid out with encoding 2
        // here.
        if (3 == encoding) return base.CreateLayout(encoding);
        encoding = 2;
        Asn1Object inner = GetBaseObject().GetDataHandle();
        if (!this.IsExplicit()) return inner.CreateLayout(encoding, this.GetTagClass(), this.GetTagNumber());
        return new TaggedLayout(this.GetTagClass(), this.GetTagNumber(), inner.CreateLayout(encoding));
    }

    /// <summary>
    /// Works like the overload above, but the caller's tag class and number replace this adapter's
    /// own.
    /// </summary>
    internal override IWeighted CreateLayout(int encoding, int tagClass, int tagNumber)
    {
        if (3 == encoding) return base.CreateLayout(encoding, tagClass, tagNumber);
        encoding = 2;
        Asn1Object inner = GetBaseObject().GetDataHandle();
        if (!this.IsExplicit()) return inner.CreateLayout(encoding, tagClass, tagNumber);
        return new TaggedLayout(tagClass, tagNumber, inner.CreateLayout(encoding));
    }

    internal override ValueList2 CreateReader(Asn1Object source)
    {
        // Throws InvalidCastException if source is not a DocumentHandleBase.
        return new DocumentValueList((DocumentHandleBase)source);
    }

    internal override ValueSource2 CreateSubset(int tagClass, int tagNumber)
    {
        // The copy keeps this adapter's explicitness and content and takes only the new tag.
        return new PageLayoutAdapter(this.Explicitness, tagClass, tagNumber, this.Content);
    }
}
