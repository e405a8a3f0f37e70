/// <summary>
/// A filtered selector that starts at the Default kind and offers only Default and Custom.
/// </summary>
internal sealed class DefaultValueSetting : FilteredSelector
{
    internal DefaultValueSetting()
        : base(StringTable2.Lookup(-2076940242), true, ValueKind3.Default, ArrayHelper3.Create(new ValueKind3[] { ValueKind3.Default, ValueKind3.Custom }))
    {
    }
}
