/// <summary>
/// Supplies a PropertyBag5 through one parameterless getter.
/// </summary>
internal interface IShapeSource
{
    PropertyBag5 GetSource();
}
