/// <summary>
/// Profile built from a fixed table name, false, null and ConditionFactory.alac.
/// </summary>
internal sealed class DefaultDescriptor : ProfileBase
{
    internal DefaultDescriptor() : base(StringTable.cgza(1247617331), false, null, ConditionFactory.alac)
    {
    }
}
