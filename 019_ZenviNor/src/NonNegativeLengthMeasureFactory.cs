/// <summary>
/// Creates a fresh IfcNonNegativeLengthMeasure4X3 type value from the IFC4X3 type set on every
/// call.
/// </summary>
internal sealed class NonNegativeLengthMeasureFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3();
    }
}
