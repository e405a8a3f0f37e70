/// <summary>
/// Turns a token into a value: inherit, one of a subclass's known keyword values, or whatever the
/// base factory produces.
/// </summary>
internal abstract class NameReferenceReader : OperandFactoryBase
{
    public abstract Registry<ValueBase> GetKnownValues();

    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        short tokenType = context.GetTokenType();
        // Token type 12 always means Inherit, before any name lookup.
        if (tokenType == 12)
        {
            return ValueCatalog.StandardProperties.Inherit;
        }

        if (tokenType == 35)
        {
            // An unknown name throws instead of falling back to the base factory.
            ValueBase value = GetKnownValues().Find(context.GetText());
            if (value == null)
            {
                throw CreateFontByName(context.GetText());
            }

            return value;
        }

        return base.CreateExpression(context, parseContext);
    }
}
