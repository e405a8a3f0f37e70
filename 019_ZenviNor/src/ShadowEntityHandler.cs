/*
 * Parses box-shadow values from a chain of tokens into a NodeList, walking the tokens in order.
 * Tokens with short value 35 are looked up in a shared table of two keywords and otherwise parsed
 * as a color. Value 0 adds a flag value, and value 12 returns the none value at once. Every other
 * token goes to the base parser.
 */
using System;
internal sealed class ShadowEntityHandler : SymbolReferenceReader
{
    /// <summary>
    /// Built once in the static constructor and shared by all instances; CreateLookup returns this
    /// same object.
    /// </summary>
    private static Registry2<CodedValue> lookup;
    static ShadowEntityHandler()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Register(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.BoxShadowDefault);
        lookup.Register(ResourceStrings2.GetString(-923524254), StyleCatalog.Primitives2.BoxShadowAlternate);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512791);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.BoxShadow;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        // The default is a one-element list holding BoxShadowDefault.
        return new NodeList(new CodedValue[]{StyleCatalog.Primitives2.BoxShadowDefault});
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }

    public override CodedValue CreateExpression(IValueAccessor token, StyleResolver resolver)
    {
        var values = new NodeList();
        for (; token != null; token = token.GetNext()) {
            switch (token.GetShortValue()) {
                case 35:
                    // The description is matched in lower case.
                    string text = token.GetDescription().ToLowerInvariant();
                    var mapped = CreateLookup().Find(text);
                    if (mapped != null) {
                        values.Add(mapped);
                    } else {
                        // Unmatched text is parsed by the color property's parser, using the same
                        // token and resolver.
                        values.Add(resolver.GetProperty(CssProperty.Color).CreateExpression(token, resolver));
                    }

                    break;
                case 0:
                    values.Add(StyleCatalog.Primitives2.BoxShadowFlag);
                    break;
                case 12:
                    // Returns immediately and drops any values collected from earlier tokens.
                    return StyleCatalog.Primitives2.BoxShadowNone;
                default:
                    values.Add(base.CreateExpression(token, resolver));
                    break;
            }
        }

        // A null first token gives an empty list.
        return values;
    }
}
