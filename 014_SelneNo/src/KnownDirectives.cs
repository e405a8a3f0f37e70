/*
 * Resolves a keyword's value to CSS value codes through a shared table of six named entries built
 * once in the static constructor. GetDefaultCode returns aubq, the same code as the second entry.
 * The resolver reports itself as not enabled and uses the DropInitialBeforeAdjust policy.
 */
using System.Runtime.CompilerServices;

internal sealed class KnownDirectives : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static KnownDirectives()
    {
        NamedDictionary<ValueCodeBase> dictionary = new NamedDictionary<ValueCodeBase>();
        dictionary.Set(StringTable.GetString(1522926974), CssValues.CssValueSet.aubp);
        dictionary.Set(StringTable.GetString(1522926952), CssValues.CssValueSet.aubq);
        dictionary.Set(StringTable.GetString(1522926913), CssValues.CssValueSet.aubh);
        dictionary.Set(StringTable.GetString(1522926903), CssValues.CssValueSet.aubi);
        dictionary.Set(StringTable.GetString(1522927084), CssValues.CssValueSet.aubr);
        dictionary.Set(StringTable.GetString(1522927058), CssValues.CssValueSet.aubn);
        KnownDirectives.entries = dictionary;
    }

    public KnownDirectives()
    {
    }

    [SpecialName]
    public override string GetKeyword()
    {
        return StringTable.GetString(1522946424);
    }

    [SpecialName]
    public override CssProperty2 GetPolicy()
    {
        return CssProperty2.DropInitialBeforeAdjust;
    }

    [SpecialName]
    public override bool IsEnabled()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultCode()
    {
        return CssValues.CssValueSet.aubq;
    }

    /// <summary>
    /// Returns the static dictionary itself, so changes made through it are seen by every instance.
    /// </summary>
    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return KnownDirectives.entries;
    }
}
