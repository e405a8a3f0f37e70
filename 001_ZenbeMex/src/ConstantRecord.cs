/// <summary>
/// Fixed profile: its base gets a table name, false, null and a two-kind condition.
/// </summary>
internal sealed class ConstantRecord : ProfileBase
{
    internal ConstantRecord() : base(StringTable.cgza(1247612821), false, null, ConditionFactory.OfItems(new[]
    {
        ColorKind2.eztm,
        ColorKind2.eztn
    }))
    {
    }
}
