/// <summary>
/// Carries only the name passed to its base class and adds no state or behaviour.
/// </summary>
internal sealed class DefaultMarker : NamedItemBase2
{
    /// <summary>
    /// Constructs an instance of <see cref="DefaultMarker"/>.
    /// </summary>
    internal DefaultMarker() : base(StringTable2.Lookup(-2076441316))
    {
    }
}
