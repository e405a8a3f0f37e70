/// <summary>
/// Describes the inherited FontVariantAlternates property, with eight keywords in a static shared
/// table and auaf as the default. ParseFunction turns two particular function nodes into
/// FunctionExpression values with one text argument, and every other node falls through to the base
/// parser.
/// </summary>
internal sealed class FontVariantAlternatesDescriptor : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> keywords;

    static FontVariantAlternatesDescriptor()
    {
        FontVariantAlternatesDescriptor.keywords = new NamedDictionary<ValueCodeBase>();
        // The first keyword's value, auaf, is also the default. The second and fourth keyword
        // strings are reused in ParseFunction as the function names it accepts.
        FontVariantAlternatesDescriptor.keywords.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
        FontVariantAlternatesDescriptor.keywords.Set(StringTable.GetString(1522941337), CssValues.CssValueSet.audm);
        FontVariantAlternatesDescriptor.keywords.Set(StringTable.GetString(1522941321), CssValues.CssValueSet.audn);
        FontVariantAlternatesDescriptor.keywords.Set(StringTable.GetString(1522941030), CssValues.CssValueSet.audo);
        FontVariantAlternatesDescriptor.keywords.Set(StringTable.GetString(1522941015), CssValues.CssValueSet.audp);
        FontVariantAlternatesDescriptor.keywords.Set(StringTable.GetString(1522941007), CssValues.CssValueSet.audq);
        FontVariantAlternatesDescriptor.keywords.Set(StringTable.GetString(1522940979), CssValues.CssValueSet.audr);
        FontVariantAlternatesDescriptor.keywords.Set(StringTable.GetString(1522940963), CssValues.CssValueSet.auds);
    }

    public FontVariantAlternatesDescriptor()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string DisplayName()
    {
        return StringTable.GetString(1522946481);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Id()
    {
        return CssProperty2.FontVariantAlternates;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return true;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.auaf;
    }

    public override NamedDictionary<ValueCodeBase> KeywordValues()
    {
        return FontVariantAlternatesDescriptor.keywords;
    }

    public override ValueCodeBase ParseFunction(INodeTree node, StyleResolver resolver)
    {
        // Only nodes that report depth 41 are considered; anything else goes straight to the base
        // parser.
        if (node.GetDepth() == 41)
        {
            string lowered = node.GetPath().ToLowerInvariant();
            // Lowercasing with the invariant culture makes the comparison case-insensitive.
            // Dropping the last character of the path leaves the text that is compared against the
            // two function names.
            string functionName = lowered.Substring(0, lowered.Length - 1);
            if (functionName == StringTable.GetString(1522941337))
            {
                // Only the node returned by GetNext is used as the argument, and its label becomes
                // a TextValue. A missing argument throws the exception that dihh builds for that
                // name.
                INodeTree argument = node.GetNext();
                if (argument == null)
                    throw this.dihh(functionName);
                return new FunctionExpression(functionName, new ValueCodeBase[] { TextValue.CreateWithCode(argument.GetLabel()) });
            }
            if (functionName == StringTable.GetString(1522941030))
            {
                INodeTree argument = node.GetNext();
                if (argument == null)
                    throw this.dihh(functionName);
                return new FunctionExpression(functionName, new ValueCodeBase[] { TextValue.CreateWithCode(argument.GetLabel()) });
            }
        }
        return base.ParseFunction(node, resolver);
    }
}
