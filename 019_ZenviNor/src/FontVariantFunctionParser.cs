/*
 * Parses values of the font-variant-alternates property. Plain keywords are looked up in a static
 * table filled once by the static constructor, with Normal as the default. CreateExpression also
 * turns the function forms super and historical-form into a one-argument FunctionExpression, and
 * passes everything else to the base parser.
 */
using System;

internal sealed class FontVariantFunctionParser : NamedValueReader2
{
    /// <summary>
    /// Shared by all instances and returned as is by GetLookupTable.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;

    static FontVariantFunctionParser()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.WithDefault("normal", StyleCatalog.Primitives2.Normal);
        lookupTable.WithDefault("super", StyleCatalog.Primitives2.Super);
        lookupTable.WithDefault("sub", StyleCatalog.Primitives2.Sub);
        lookupTable.WithDefault("historical-form", StyleCatalog.Primitives2.HistoricalForm);
        lookupTable.WithDefault("ordinal", StyleCatalog.Primitives2.Ordinal);
        lookupTable.WithDefault("fendevia78", StyleCatalog.Primitives2.Fendevia78);
        lookupTable.WithDefault("lining", StyleCatalog.Primitives2.Lining);
        lookupTable.WithDefault("old-style", StyleCatalog.Primitives2.OldStyle);
    }

    public override string Keyword()
    {
        return "font-variant-alternates";
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.FontVariantAlternates;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Normal;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }

    public override CodedValue CreateExpression(IValueAccessor lexer, StyleResolver paint)
    {
        // Only accessors whose short value is 41 are tried as function forms; all others go
        // straight to the base parser.
        if (lexer.GetShortValue() == 41)
        {
            string functionName = lexer.GetTitle().ToLowerInvariant();
            // The lowercased title loses its final character before matching, so a title of
            // 'super' plus one trailing character selects the super case.
            functionName = functionName.Substring(0, functionName.Length - 1);
            switch (functionName)
            {
                case "super":
                    {
                        IValueAccessor function = lexer.GetSibling();
                        if (function == null)
                        {
                            // With no sibling the function has no argument, and the exception
                            // built by FromTypeName is thrown.
                            throw this.FromTypeName(functionName);
                        }

                        // The sibling's description becomes the single argument via
                        // TextIdentifier.FromTextWithCode.
                        return new FunctionExpression(functionName, new CodedValue[] { TextIdentifier.FromTextWithCode(function.GetDescription()) });
                    }
                case "historical-form":
                    {
                        IValueAccessor function = lexer.GetSibling();
                        if (function == null)
                        {
                            throw this.FromTypeName(functionName);
                        }

                        return new FunctionExpression(functionName, new CodedValue[] { TextIdentifier.FromTextWithCode(function.GetDescription()) });
                    }
            }
        }

        return base.CreateExpression(lexer, paint);
    }
}
