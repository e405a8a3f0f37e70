/*
 * Builds a value from a parse context by switching on its numeric kind: a fixed default, a named
 * value, a case-folded lookup, or a resolver built by the subclass; other kinds throw.
 */
using System;

internal abstract class ResolverBase : NamedValueReader
{
    protected abstract ValueBase CreateTypedResolver(Context2 context, ParseContext parseContext);

    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        short kind = context.GetKind();
        switch (kind)
        {
            case 12:
                return ValueCatalog.StandardProperties.Default;
            case 24:
            case 36:
                return new NamedValueType(context.GetStringValue());
            case 35:
                // The key is lowercased before lookup, so input case doesn't matter when the table
                // holds lowercase keys; a miss throws the exception that CreateFontByName returns.
                ValueBase value = GetLookup().Find(context.GetStringValue().ToLowerInvariant());
                if (value == null)
                {
                    throw CreateFontByName(context.GetStringValue());
                }
                return value;
            case 41:
                return CreateTypedResolver(context, parseContext);
            default:
                throw ErrorFactory.CreateShortError(context.GetKind());
        }
    }
}
