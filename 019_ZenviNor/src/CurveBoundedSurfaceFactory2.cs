/*
 * Creates a new IFC4X3 curve bounded surface entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

sealed class CurveBoundedSurfaceFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcCurveBoundedSurface4X3();
    }
}
