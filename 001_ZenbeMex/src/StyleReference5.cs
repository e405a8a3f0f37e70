/// <summary>
/// Immutable reference made of a name, a NodeRange family and optional FieldResult5 effects;
/// WithFamily and WithEffects return new instances with one part replaced. NameEquals compares
/// case-insensitively through StringHelper, but IsSpecialName and IsHeadingName use case-sensitive
/// == against StringTable2 entries. The two kinds of check can therefore disagree on names that
/// differ only in case. GetEffectsLabel returns null when there are no effects.
/// </summary>
internal sealed class StyleReference5
{
    private readonly string name;
    private readonly NodeRange family;
    private readonly FieldResult5 effects;

    internal StyleReference5(NodeRange namespaceManager, string name, FieldResult5 flatOpcXmlMappings)
    {
        family = namespaceManager;
        this.name = name;
        effects = flatOpcXmlMappings;
    }

    internal string GetName()
    {
        return name;
    }

    /// <summary>
    /// Lowercases with the invariant culture, so the result does not depend on the current culture;
    /// a null name throws NullReferenceException.
    /// </summary>
    internal string GetLowerName()
    {
        return GetName().ToLowerInvariant();
    }

    internal NodeRange GetFamily()
    {
        return family;
    }

    internal FieldResult5 GetEffects()
    {
        return effects;
    }

    internal bool HasEffects()
    {
        return GetEffects() != null;
    }

    internal bool NameEquals(string documentPartName)
    {
        return StringHelper.EqualsIgnoreCase(GetName(), documentPartName);
    }

    internal string GetEffectsLabel()
    {
        if (!HasEffects())
        {
            return null;
        }
        return GetEffects().GetLabel();
    }

    internal bool IsSpecial()
    {
        return IsSpecialName(GetName());
    }

    internal bool IsHeading()
    {
        return IsHeadingName(GetName());
    }

    internal static bool IsSpecialName(string documentPartName)
    {
        if (documentPartName == StringTable2.Lookup(-2076806803) ||
            documentPartName == StringTable2.Lookup(-2076806812))
        {
            return true;
        }

        return false;
    }

    internal static bool IsHeadingName(string documentPartName)
    {
        return documentPartName == StringTable2.Lookup(-2076803633);
    }

    internal static bool IsSpecialOrHeading(string documentPartName)
    {
        return IsSpecialName(documentPartName) ||
               IsHeadingName(documentPartName);
    }

    internal StyleReference5 WithFamily(NodeRange newNamespaceManager)
    {
        return new StyleReference5(newNamespaceManager, GetName(), GetEffects());
    }

    internal StyleReference5 WithEffects(FieldResult5 newFlatOpcXmlMappings)
    {
        return new StyleReference5(GetFamily(), GetName(), newFlatOpcXmlMappings);
    }
}
