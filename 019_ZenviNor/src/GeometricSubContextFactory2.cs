/*
 * Creates a new IFC4X3 geometric representation subcontext entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

sealed class GeometricSubContextFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcGeometricRepresentationSubContext4X3();
    }
}
