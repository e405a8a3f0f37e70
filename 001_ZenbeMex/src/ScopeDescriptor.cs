/*
 * Holds a structure made of a zero version, three optional parts and a required trailer, and
 * encodes it by listing those fields in order. From accepts null, an existing instance, or another
 * value converted through ValueList2; Wrap and WrapInverted build one from a source and an
 * explicit flag.
 */
using System;

internal sealed partial class ScopeDescriptor : DocumentHandleBase
{
    private readonly IntegerValue version;
    private readonly DerIA5String primary;
    private readonly SecondaryPart secondary;
    private readonly Asn1Factory tertiary;
    private readonly TrailerPart trailer;
    public ScopeDescriptor(DerIA5String primary, SecondaryPart secondary, Asn1Factory tertiary, TrailerPart trailer)
    {
        // Instances built by this constructor always get version zero.
        version = IntegerValue.Zero;
        this.primary = primary;
        this.secondary = secondary;
        this.tertiary = tertiary;
        // Only the trailer is required; a null trailer throws, while the other three parts may be
        // null.
        this.trailer = trailer ?? throw new System.ArgumentNullException(StringTable.Get(1245999015));
    }
    public static ScopeDescriptor From(object value)
    {
        if (value == null)
        {
            return null;
        }
        ScopeDescriptor descriptor = value as ScopeDescriptor;
        if (descriptor != null)
        {
            return descriptor;
        }
        // Any other value is converted with ValueList2.GetInstance and handed to the
        // single-argument constructor.
        return new ScopeDescriptor(ValueList2.GetInstance(value));
    }
    public static ScopeDescriptor Wrap(ValueSource2 source, bool isExplicit)
    {
        return new ScopeDescriptor(ValueList2.GetInstance(source, isExplicit));
    }
    public static ScopeDescriptor WrapInverted(ValueSource2 source, bool isExplicit)
    {
        return new ScopeDescriptor(ValueList2.GetInverted(source, isExplicit));
    }
    public DerIA5String GetPrimary()
    {
        return primary;
    }
    public SecondaryPart GetSecondary()
    {
        return secondary;
    }
    public Asn1Factory GetTertiary()
    {
        return tertiary;
    }
    public TrailerPart GetTrailer()
    {
        return trailer;
    }
    public override Asn1Object GetDataHandle()
    {
        // A capacity of five matches the version, the three optional parts and the trailer,
        // written in that order.
        ItemList items = new ItemList(5);
        items.Add(version);
        // The three middle parts go through AddOptional, unlike the version and the trailer.
        items.AddOptional(new DocumentHandleBase[]
        {
            primary,
            secondary,
            tertiary
        });
        items.Add(trailer);
        return new FlatNodes(items);
    }
}
