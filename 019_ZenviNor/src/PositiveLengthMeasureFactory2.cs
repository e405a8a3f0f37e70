/// <summary>
/// Gives a new IFC 4x3 positive length measure value on each call.
/// </summary>
internal sealed class PositiveLengthMeasureFactory2 : IIfcTypeProvider
{
    /// <summary>
    /// Creates a new instance of the type.
    /// </summary>
    /// <returns>The created type</returns>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3();
    }
}
