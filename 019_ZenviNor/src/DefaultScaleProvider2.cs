/// <summary>
/// Reports a constant 249 for the periodic work-units snapshot property.
/// </summary>
internal sealed class DefaultScaleProvider2 : ItemKindBase
{
    internal override double PeriodicWorkUnitsSnapshot => 249;
}
