/// <summary>
/// Reads a list-valued style. A static constructor fills one shared registry with eleven decoded
/// names, each mapped to a standard property value, and GetKnownTypes hands out that same registry.
/// Every call to GetDefaultStyle builds a new one-item OptionList holding the value of the first
/// registered entry. ReadValue walks a chain of contexts: it reads each one through the base reader
/// and appends the result, so a null starting context gives an empty list. Resizing is reported as
/// supported, with CssProperty.Size as the default size.
/// </summary>
internal sealed class ShapeStyleProvider : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    static ShapeStyleProvider()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
        knownTypes.ceqf(StringDecoder.DecodeString(312699297), ValueCatalog.StandardProperties.bvum);
        knownTypes.ceqf(StringDecoder.DecodeString(312699313), ValueCatalog.StandardProperties.bvun);
        knownTypes.ceqf(StringDecoder.DecodeString(312699091), ValueCatalog.StandardProperties.bvuo);
        knownTypes.ceqf(StringDecoder.DecodeString(312699105), ValueCatalog.StandardProperties.bvup);
        knownTypes.ceqf(StringDecoder.DecodeString(312699023), ValueCatalog.StandardProperties.bvuq);
        knownTypes.ceqf(StringDecoder.DecodeString(312699112), ValueCatalog.StandardProperties.bvur);
        knownTypes.ceqf(StringDecoder.DecodeString(312699126), ValueCatalog.StandardProperties.bvus);
        knownTypes.ceqf(StringDecoder.DecodeString(312699193), ValueCatalog.StandardProperties.bvut);
        knownTypes.ceqf(StringDecoder.DecodeString(312699082), ValueCatalog.StandardProperties.bvuu);
        knownTypes.ceqf(StringDecoder.DecodeString(312699102), ValueCatalog.StandardProperties.bvuv);
    }
    public override string GetFormatName() => StringDecoder.DecodeString(312702578);

    public override CssProperty GetDefaultSize() => CssProperty.Size;

    public override bool SupportsResize() => true;

    public override ValueBase GetDefaultStyle() => new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.bvjg });

    public override Registry<ValueBase> GetKnownTypes() => knownTypes;

    public override ValueBase ReadValue(Context2 context, ParseContext parseContext)
    {
        OptionList list = new OptionList();
        while (context != null)
        {
            list.Add(base.ReadValue(context, parseContext));
            context = context.__n3e50055970a61cd72dff2346();
        }
        return list;
    }
}
