/// <summary>
/// Creates a new IFC4 geometric set select type value on each GetIfcType call.
/// </summary>
internal sealed class GeometricSetSelectTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcGeometricSetSelect4();
    }
}
