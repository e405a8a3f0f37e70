/// <summary>
/// Configures the base FilteredSelector with a looked-up name, true, ValueKind3.cjdf and a fixed
/// list of seven ValueKind3 values beginning with cjdf.
/// </summary>
internal sealed class StandardProfile : FilteredSelector
{
    internal StandardProfile()
      : base(StringTable2.Lookup(-2076431603), true, ValueKind3.cjdf, ArrayHelper3.ejlc(new ValueKind3[7] { ValueKind3.cjdf, ValueKind3.cjeo, ValueKind3.cjeq, ValueKind3.cjep, ValueKind3.cjes, ValueKind3.cjet, ValueKind3.cjeu }))
    {
    }
}
