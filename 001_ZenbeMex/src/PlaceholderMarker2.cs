/// <summary>
/// All constructor arguments are fixed.
/// </summary>
internal sealed class PlaceholderMarker2 : ProfileBase
{
    internal PlaceholderMarker2()
        : base(StringTable.cgza(1247611657), false, null, ConditionFactory.alac)
    {
    }
}
