/// <summary>
/// Configures the base selector with a looked-up name, a false flag, cjfa as its own kind, and a
/// rule array combined from sixteen kinds that begins with cjfa.
/// </summary>
internal sealed class KeyUsageExtension : FilteredSelector
{
    internal KeyUsageExtension() : base(StringTable2.Lookup(-2076440638), false, ValueKind3.cjfa, ArrayHelper3.CombineRuleArray(new ValueKind3[]{
        ValueKind3.cjfa,
        ValueKind3.cjfc,
        ValueKind3.cjfd,
        ValueKind3.cjfe,
        ValueKind3.cjfb,
        ValueKind3.cjff,
        ValueKind3.cjfg,
        ValueKind3.cjfh,
        ValueKind3.cjfi,
        ValueKind3.cjfj,
        ValueKind3.cjfk,
        ValueKind3.cjfl,
        ValueKind3.cjfm,
        ValueKind3.cjfn,
        ValueKind3.cjfo,
        ValueKind3.cjcu
    }))
    {
    }
}
