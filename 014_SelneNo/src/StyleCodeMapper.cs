/// <summary>
/// Describes one named style property for the value reader: it reports CssProperty.BorderRightStyle
/// as its kind, does not allow an empty value, and uses ValueCatalog.StandardProperties.bvjh as its
/// root value. The static constructor runs once for the type and passes ten decoded strings, each
/// paired with a catalog value from bvjh through bvnb to bvnj, to a shared Registry through ceqf,
/// and GetLookup exposes that registry. The property name is likewise a decoded string. ResolveFont
/// intercepts one case: when the current value is bvkw it returns bvjh, and any other value goes to
/// the base implementation with all arguments unchanged.
/// </summary>
internal sealed class StyleCodeMapper : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    static StyleCodeMapper()
    {
        StyleCodeMapper.lookup = new Registry<ValueBase>();
        StyleCodeMapper.lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
        StyleCodeMapper.lookup.ceqf(StringDecoder.DecodeString(312694801), ValueCatalog.StandardProperties.bvnb);
        StyleCodeMapper.lookup.ceqf(StringDecoder.DecodeString(312695716), ValueCatalog.StandardProperties.bvnc);
        StyleCodeMapper.lookup.ceqf(StringDecoder.DecodeString(312695699), ValueCatalog.StandardProperties.bvnd);
        StyleCodeMapper.lookup.ceqf(StringDecoder.DecodeString(312695672), ValueCatalog.StandardProperties.bvne);
        StyleCodeMapper.lookup.ceqf(StringDecoder.DecodeString(312695737), ValueCatalog.StandardProperties.bvnf);
        StyleCodeMapper.lookup.ceqf(StringDecoder.DecodeString(312695626), ValueCatalog.StandardProperties.bvng);
        StyleCodeMapper.lookup.ceqf(StringDecoder.DecodeString(312695652), ValueCatalog.StandardProperties.bvnh);
        StyleCodeMapper.lookup.ceqf(StringDecoder.DecodeString(312695647), ValueCatalog.StandardProperties.bvni);
        StyleCodeMapper.lookup.ceqf(StringDecoder.DecodeString(312695635), ValueCatalog.StandardProperties.bvnj);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312701716);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.BorderRightStyle;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvjh;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return StyleCodeMapper.lookup;
    }

    public override ValueBase ResolveFont(IDocumentContainer container, ParseContext context, string name, ItemTable table, ValueBase currentValue, int index)
    {
        ValueBase value = currentValue;
        if (value == ValueCatalog.StandardProperties.bvkw)
        {
            return ValueCatalog.StandardProperties.bvjh;
        }
        return base.ResolveFont(container, context, name, table, currentValue, index);
    }
}
