/// <summary>
/// Describes one CSS property entry: a fixed name, the PauseAfter kind, no empty value allowed, and
/// a standard root value. CreateExpression reads a code from the context and builds a LengthValue
/// from the context's value with second argument 2, 14 or 15 for codes 23, 31 and 32. Any other
/// code throws the error returned by ErrorFactory.CreateShortError.
/// </summary>
internal sealed class OperandDecoder : BaseFontResolver
{
    public override string GetName()
    {
        return "ATN2025";
    }

    public override CssProperty GetKind()
    {
        return CssProperty.PauseAfter;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvif;
    }

    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        switch (context.__n80708e398471d57e748d29e4())
        {
            case 23:
                return new LengthValue(context.__nad2d6755538321981e5f2af1(), 2);
            case 31:
                return new LengthValue(context.__nad2d6755538321981e5f2af1(), 14);
            case 32:
                return new LengthValue(context.__nad2d6755538321981e5f2af1(), 15);
            default:
                throw ErrorFactory.CreateShortError(context.__n80708e398471d57e748d29e4());
        }
    }
}
