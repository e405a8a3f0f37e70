/*
 * Immutable seven-part structure serialized as an ordered node collection: a fixed header mode, an
 * optional source, required items with a target, optional items, a required owner and an optional
 * extra. The constructor rejects null items, target and owner, then Validate enforces the content
 * rules. The factory methods either reuse an existing instance or parse one through ArgumentList.
 * Serialize emits the fields in the same order they are stored.
 */
using System;

internal sealed partial class ContentSpec : NodeBase2
{
    public ContentSpec(ValuePair5 source, Asn1Collection items, PackageDescriptor target, Asn1Collection optionalItems, ByteSource2 owner, Asn1Collection extra)
    {
        // The mode is always HeaderBlock.ewhb, and callers cannot choose it.
        this.mode = HeaderBlock.ewhb;
        this.source = source;
        this.items = items ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926106));
        this.target = target ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926061));
        this.optionalItems = optionalItems;
        this.owner = owner ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926072));
        this.extra = extra;
        // Runs after all fields are assigned, since it reads the mode, items, target and optional
        // items.
        this.Validate();
    }

    /// <summary>
    /// Null yields null, and an existing ContentSpec is returned as the same instance.
    /// </summary>
    public static ContentSpec FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        ContentSpec spec = value as ContentSpec;
        if (spec != null)
        {
            return spec;
        }
        return new ContentSpec(ArgumentList.amml(value));
    }

    public static ContentSpec FromSource(SourceStream stream, bool flag)
    {
        return new ContentSpec(ArgumentList.amml(stream, flag));
    }

    public static ContentSpec FromAlternate(SourceStream stream, bool flag)
    {
        return new ContentSpec(ArgumentList.ammm(stream, flag));
    }

    private void Validate()
    {
        // Fails when ewhj(0) on the mode is false.
        if (!this.mode.ewhj(0))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077926033));
        }
        // items must hold at least one element.
        if (this.items.Count < 1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077925954));
        }
        // Unless TitleStyle.aszc accepts the target's coqa value, optionalItems must be present
        // and non-empty.
        if (!BuiltInStyles.TitleStyle.aszc(this.target.coqa()))
        {
            if (this.optionalItems == null || this.optionalItems.Count < 1)
            {
                throw new ArgumentException(StringTable2.Lookup(-2077925948));
            }
        }
    }

    public HeaderBlock GetMode()
    {
        return this.mode;
    }

    public ValuePair5 GetSource()
    {
        return this.source;
    }

    public Asn1Collection GetItems()
    {
        return this.items;
    }

    public PackageDescriptor GetTarget()
    {
        return this.target;
    }

    public Asn1Collection GetOptionalItems()
    {
        return this.optionalItems;
    }

    public ByteSource2 GetOwner()
    {
        return this.owner;
    }

    public Asn1Collection GetExtra()
    {
        return this.extra;
    }

    public override AsnObject Serialize()
    {
        ItemList5 tt = new ItemList5(7);
        tt.eivr(this.mode);
        // The optional fields go through the overload taking false and a tag number: 0 for source,
        // 1 for optionalItems and 2 for extra.
        tt.eivr(false, 0, this.source);
        tt.eivr(this.items, this.target);
        tt.eivr(false, 1, this.optionalItems);
        tt.eivr(this.owner);
        tt.eivr(false, 2, this.extra);
        return new NodeCollection2(tt);
    }

    private readonly HeaderBlock mode;

    private readonly ValuePair5 source;

    private readonly Asn1Collection items;

    private readonly PackageDescriptor target;

    private readonly Asn1Collection optionalItems;

    private readonly ByteSource2 owner;

    private readonly Asn1Collection extra;
}
