/*
 * Supplies a new IFC2X3 annotation fill area entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class AnnotationFillAreaFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcAnnotationFillArea2X3();
    }
}
