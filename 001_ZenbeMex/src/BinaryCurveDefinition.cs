/// <summary>
/// A ProfileBase subclass whose parameterless constructor passes fixed values to the base: a
/// StringTable entry, false, null and ConditionFactory.EnumCheckThree.
/// </summary>
internal sealed class BinaryCurveDefinition : ProfileBase
{
    internal BinaryCurveDefinition()
        : base(StringTable.cgza(1247617516), false, null, ConditionFactory.EnumCheckThree)
    {
    }
}
