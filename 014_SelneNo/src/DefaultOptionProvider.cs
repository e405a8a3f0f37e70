/// <summary>
/// Describes an image-resolution style property for the parser. A static registry maps two decoded
/// keywords to the standard primary and secondary transform values. The default value is a one-item
/// option list holding the standard default option. CreateExpression turns a chain of contexts into
/// an option list with one entry per link.
/// </summary>
internal sealed class DefaultOptionProvider : NameReferenceReader {
    private static Registry<ValueBase> knownValues;

    static DefaultOptionProvider()
    {
        // Built once in the static constructor, so every instance returns the same shared registry
        // from GetKnownValues.
        knownValues = new Registry<ValueBase>();
        knownValues.Register(StringDecoder.DecodeString(312703162), ValueCatalog.StandardProperties.PrimaryTransform);
        knownValues.Register(StringDecoder.DecodeString(312703051), ValueCatalog.StandardProperties.SecondaryTransform);
    }

    public override string FormatName() { return StringDecoder.DecodeString(312675406); }

    public override CssProperty ResolutionKind()
    {
        return CssProperty.ImageResolution;
    }

    public override bool IsSupported()
    {
        return true;
    }

    public override ValueBase CreateDefaultOption()
    {
        return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.DefaultOption });
    }

    public override Registry<ValueBase> GetKnownValues()
    {
        return knownValues;
    }

    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        OptionList list = new OptionList();

        // The do-while parses the first context before testing for null, so callers must pass a
        // non-null start. A chain of three links yields a list of three entries, in chain order.
        do
        {
            list.Add(base.CreateExpression(context, parseContext));
            context = context.GetNext();
        }
        while (context != null);

        return list;
    }
}
