/*
 * Provides a new IfcGeometricCurveSet4X3 entity each time an entity is requested from this
 * provider.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.SchemaManagement;
internal sealed class IfcGeometricCurveSetFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcGeometricCurveSet4X3();
    }
}
