/// <summary>
/// Maps two token kinds to values itself and hands every other kind to the base mapper.
/// </summary>
internal abstract class ReferenceReader : OperatorMapper
{
    public abstract Registry<ValueBase> GetTypeTable();

    ///<inheritdoc/>
    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        // The kind is read once, so both checks below test the same token.
        short tokenKind = context.GetTokenKind();
        if (tokenKind == 12)
        {
            return ValueCatalog.StandardProperties.Default;
        }
        if (tokenKind == 35)
        {
            ValueBase value = GetTypeTable().Find(context.GetTokenText());
            if (value == null)
            {
                // A name missing from the table throws here and never falls through to the base
                // mapper.
                throw CreateUnknownNameException(context.GetTokenText());
            }
            return value;
        }
        return base.CreateExpression(context, parseContext);
    }
}
