using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates IfcConnectionCurveGeometry entities in schema IFC4X3.
/// </summary>
internal sealed class Ifc4X3ConnectionCurveGeometryFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        // A new IFC4X3 entity is returned on every call.
        return new IfcConnectionCurveGeometry4X3();
    }
}
