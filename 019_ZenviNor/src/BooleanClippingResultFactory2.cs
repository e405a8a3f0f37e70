/*
 * Creates a new IFC2X3 boolean clipping result entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class BooleanClippingResultFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBooleanClippingResult2X3();
    }
}
