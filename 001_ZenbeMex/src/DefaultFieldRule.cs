/// <summary>
/// A ProfileBase preset built from a string-table name, true, ColorKind2.ezlr and three combined
/// conditions.
/// </summary>
internal sealed class DefaultFieldRule : ProfileBase
{
    internal DefaultFieldRule()
        : base(StringTable.cgza(1247209888), true, ColorKind2.ezlr, ConditionFactory.Combine(new Condition2[] { ConditionFactory.alac, ConditionFactory.alaf, ConditionFactory.alag }))
    {
    }
}
