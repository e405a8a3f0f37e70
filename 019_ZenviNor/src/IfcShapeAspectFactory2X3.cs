/*
 * Supplies a new IFC2X3 IfcShapeAspect2X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcShapeAspectFactory2X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcShapeAspect2X3();
    }
}
