/*
 * Expands a font-variant shorthand value into six longhand values: alternates, caps, east-asian,
 * ligatures, numeric and position. CollectBorderRules fetches each longhand's keyword table from
 * the resolver. It sorts the nodes of the value's chain into six lists, then passes each list to
 * tib with its longhand name in that fixed order.
 */
using System.Collections.Generic;

internal sealed class FontVariantStyle : ParameterWriterBase
{
    public FontVariantStyle()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringTable.GetString(1522936204);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.FontVariant;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return true;
    }

    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree value, bool important)
    {
        // Each longhand must resolve to a PropertyBase, or the cast throws.
        NamedDictionary<ValueCodeBase> alternatesValues = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.FontVariantAlternates)).GetEntries();
        NamedDictionary<ValueCodeBase> capsValues = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.FontVariantCaps)).GetEntries();
        NamedDictionary<ValueCodeBase> eastAsianValues = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.FontVariantEastAsian)).GetEntries();
        NamedDictionary<ValueCodeBase> ligaturesValues = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.FontVariantLigatures)).GetEntries();
        NamedDictionary<ValueCodeBase> numericValues = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.FontVariantNumeric)).GetEntries();
        NamedDictionary<ValueCodeBase> positionValues = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.FontVariantPosition)).GetEntries();
        List<INodeTree> alternates = new List<INodeTree>();
        List<INodeTree> caps = new List<INodeTree>();
        List<INodeTree> eastAsian = new List<INodeTree>();
        List<INodeTree> ligatures = new List<INodeTree>();
        List<INodeTree> numeric = new List<INodeTree>();
        List<INodeTree> position = new List<INodeTree>();

        // Nodes keep their chain order within each list they join.
        foreach (INodeTree node in OperandBase.DetachChain(value))
        {
            switch (node.GetDepth()) {
                // Depth 12 nodes go unchanged to all six longhands.
                case 12:
                    alternates.Add(node);
                    caps.Add(node);
                    eastAsian.Add(node);
                    ligatures.Add(node);
                    numeric.Add(node);
                    position.Add(node);
                    break;
                case 35:
                    string keyword;
                    // Matching ignores case, because the label is lowercased with the invariant
                    // culture before lookup.
                    keyword = node.GetLabel().ToLowerInvariant();

                    // Either of two keywords becomes one new string node holding the first
                    // keyword, and that single node is shared by all six lists.
                    if (keyword == StringTable.GetString(1522927038) || keyword == StringTable.GetString(1522935026)) {
                        INodeTree replacement = OperandBase.CreateString(null, StringTable.GetString(1522927038));
                        alternates.Add(replacement);
                        caps.Add(replacement);
                        eastAsian.Add(replacement);
                        ligatures.Add(replacement);
                        numeric.Add(replacement);
                        position.Add(replacement);
                    }
                    else if (alternatesValues.Get(keyword) != null) {
                        alternates.Add(node);
                    }
                    else if (capsValues.Get(keyword) != null) {
                        caps.Add(node);
                    }
                    else if (eastAsianValues.Get(keyword) != null) {
                        eastAsian.Add(node);
                    }
                    else if (ligaturesValues.Get(keyword) != null) {
                        ligatures.Add(node);
                    }
                    else if (numericValues.Get(keyword) != null) {
                        numeric.Add(node);
                    }
                    else if (positionValues.Get(keyword) != null) {
                        position.Add(node);
                    }
                    else {
                        throw CreateKeyword(keyword);
                    }
                    break;
                default:
                    // Any other depth throws the exception from CreateShort before anything is
                    // written.
                    throw CreateShort(node.GetDepth());
            }
        }

        // With an empty chain, every longhand receives an empty list.
        tib(writer, StringTable.GetString(1522946481), alternates, important);
        tib(writer, StringTable.GetString(1522946455), caps, important);
        tib(writer, StringTable.GetString(1522946447), eastAsian, important);
        tib(writer, StringTable.GetString(1522946157), ligatures, important);
        tib(writer, StringTable.GetString(1522946112), numeric, important);
        tib(writer, StringTable.GetString(1522946085), position, important);
    }
}
