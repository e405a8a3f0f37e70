/// <summary>
/// Fixes its base selector's name, a false flag, kind cjcz and two flag checkers.
/// </summary>
internal sealed class ControlDefaults : FilteredSelector
{
    internal ControlDefaults() : base(StringTable2.Lookup(-2076429442), false, ValueKind3.cjcz, ArrayHelper3.ejlc(new IFlagChecker[] { ArrayHelper3.ejku, ArrayHelper3.ejkv })) { }
}
