/*
 * Describes the letter-spacing property: it is enabled, defaults to CssValueSet.auaf, and offers
 * one named keyword that maps to that same value. The keyword table is built once in the static
 * constructor, and every instance returns that shared dictionary.
 */
using System.Runtime.CompilerServices;
internal sealed class LetterSpacingOption : TokenResolver {
    private static NamedDictionary<ValueCodeBase> entries;
    static LetterSpacingOption() {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
    }
    public LetterSpacingOption() {
    }
    [SpecialName]
    public override string GetLabel() {
        return StringTable.GetString(1522935902);
    }
    [SpecialName]
    public override CssProperty2 GetAnchor() {
        return CssProperty2.LetterSpacing;
    }
    [SpecialName]
    public override bool IsEnabled() {
        return true;
    }
    public override ValueCodeBase GetDefaultValue() {
        return CssValues.CssValueSet.auaf;
    }
    /// <summary>
    /// Callers get the shared table itself, so any change made to it affects all instances.
    /// </summary>
    public override NamedDictionary<ValueCodeBase> GetEntries() {
        return entries;
    }
}
