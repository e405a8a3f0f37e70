/// <summary>
/// Creates values from parsed tokens
/// </summary>
internal abstract class AbstractValueReader : NamedValueReader
{
    /// <summary>
    /// Token code 12 yields the shared null value, 35 a lookup by name, and 36 a text token built
    /// from the string; any other code throws the exception built from that code.
    /// </summary>
    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        short kind = context.GetTokenType();
        switch (kind)
        {
            case 12:
                return ValueCatalog.StandardProperties.NullValue;
            case 35:
                ValueBase value = this.GetLookup().Find(context.GetStringValue());
                // An unknown name throws the exception built from that name instead of returning
                // null.
                if (value == null)
                {
                    throw this.CreateFontByName(context.GetStringValue());
                }

                return value;
            case 36:
                return TextToken.Create(context.GetStringValue());
            default:
                throw this.CreateFontByCode(context.GetTokenType());
        }
    }
}
