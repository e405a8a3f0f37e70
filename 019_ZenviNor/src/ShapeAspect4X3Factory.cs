using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ShapeAspect4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        // Returns a new instance per call.
        return new IfcShapeAspect4X3();
    }
}
