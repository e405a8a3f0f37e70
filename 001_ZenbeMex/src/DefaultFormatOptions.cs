/// <summary>
/// A ProfileBase preset with a fixed name, false, null and ConditionFactory.alac.
/// </summary>
internal sealed class DefaultFormatOptions : ProfileBase
{
    internal DefaultFormatOptions() : base(StringTable.cgza(1247611765), false, null, ConditionFactory.alac)
    {
    }
}
