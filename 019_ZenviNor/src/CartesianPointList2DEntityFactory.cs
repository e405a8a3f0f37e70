/*
 * Provider that returns a new IFC4X3 IfcCartesianPointList2D entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class CartesianPointList2DEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCartesianPointList2D4X3();
    }
}
