/// <summary>
/// Collects up to ten optional values through fluent setters, each of which stores its argument and
/// returns the same builder, so calls can be chained in any order and a repeated call overwrites
/// the earlier value. SetTitle is the only setter that takes a raw int, which it wraps in an
/// OctetStringWrapper. Build walks the fields in a fixed order and gives each one a tag from 0 to
/// 9, passing true as the explicit flag only for tags 3 and 5. It leaves out null fields, wraps the
/// remaining entries in a DerSequence and hands that to PackedRecordReader.Wrap. Build does not
/// reset the fields, so it can run more than once.
/// </summary>
internal sealed class ComponentChainBuilder
{
    private OctetStringWrapper title;
    private OctetStringWrapper footer;
    private CssValueTerm margin;
    private IssuerName watermark;
    private ValuePair3 padding;
    private IssuerName secondaryWatermark;
    private KeyParameterPair2 border;
    private DerBitString shadow;
    private DerBitString secondaryShadow;
    private Asn1Extension caption;

    public ComponentChainBuilder SetTitle(int value)
    {
        title = new OctetStringWrapper(value);
        return this;
    }

    public ComponentChainBuilder SetFooter(OctetStringWrapper value)
    {
        footer = value;
        return this;
    }

    public ComponentChainBuilder SetMargin(CssValueTerm value)
    {
        margin = value;
        return this;
    }

    public ComponentChainBuilder SetWatermark(IssuerName value)
    {
        watermark = value;
        return this;
    }

    public ComponentChainBuilder SetPadding(ValuePair3 value)
    {
        padding = value;
        return this;
    }

    public ComponentChainBuilder SetSecondaryWatermark(IssuerName value)
    {
        secondaryWatermark = value;
        return this;
    }

    public ComponentChainBuilder SetBorder(KeyParameterPair2 value)
    {
        border = value;
        return this;
    }

    public ComponentChainBuilder SetShadow(DerBitString value)
    {
        shadow = value;
        return this;
    }

    public ComponentChainBuilder SetSecondaryShadow(DerBitString value)
    {
        secondaryShadow = value;
        return this;
    }

    public ComponentChainBuilder SetCaption(Asn1Extension value)
    {
        caption = value;
        return this;
    }

    public PackedRecordReader Build()
    {
        ItemList items = new ItemList(new AsnEncodable[0]);
        AddTagged(items, 0, false, title);
        AddTagged(items, 1, false, footer);
        AddTagged(items, 2, false, margin);
        AddTagged(items, 3, true, watermark);
        AddTagged(items, 4, false, padding);
        AddTagged(items, 5, true, secondaryWatermark);
        AddTagged(items, 6, false, border);
        AddTagged(items, 7, false, shadow);
        AddTagged(items, 8, false, secondaryShadow);
        AddTagged(items, 9, false, caption);
        return PackedRecordReader.Wrap(new DerSequence(items));
    }

    private void AddTagged(ItemList items, int tag, bool isExplicit, AsnEncodable value)
    {
        if (value != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(isExplicit, tag, value) });
        }
    }
}
