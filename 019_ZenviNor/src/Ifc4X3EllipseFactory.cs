/*
 * Creates a new IFC4X3 ellipse entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3EllipseFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcEllipse4X3();
    }
}
