/// <summary>
/// Maps a single token of type 28, 29 or 30 to a LengthValue holding the token's float and a unit
/// code chosen by the type. Any other token type throws from ErrorFactory.
/// </summary>
internal abstract class OperatorMapper : BaseFontResolver
{
    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        switch (context.GetTokenType())
        {
            case 28:
                return new LengthValue(context.GetFloatValue(), 11);
            case 29:
                return new LengthValue(context.GetFloatValue(), 13);
            case 30:
                return new LengthValue(context.GetFloatValue(), 12);
        }

        throw ErrorFactory.CreateShortError(context.GetTokenType());
    }
}
