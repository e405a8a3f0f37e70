/// <summary>
/// A resolver reporting a fixed name, the PauseBefore kind, no empty values and the bvif standard
/// property as its root. CreateExpression reads a short record type from the context. Types 23, 31
/// and 32 each build a LengthValue from another context value, with a second argument of 2, 14 or
/// 15. Any other type throws the error that ErrorFactory.CreateShortError builds from a further
/// call to the same context method.
/// </summary>
internal sealed class ExtendedRecordReader : BaseFontResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() => @"ForbiddenLinearAlgebraNet.patbrush.wmf";

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.PauseBefore;
    }

    [System.Runtime.CompilerServices.SpecialName]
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
        short recordType = context.__n80708e398471d57e748d29e4();
        switch (recordType)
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
