/// <summary>
/// Parameterless FilteredSelector preset: looked-up name, flag true, Fallback kind, empty array.
/// </summary>
internal sealed class FallbackStyleDefinition : FilteredSelector
{
    internal FallbackStyleDefinition() : base(StringTable2.Lookup(-2076442078), true, ValueKind3.Fallback, ArrayHelper3.Empty) { }
}
