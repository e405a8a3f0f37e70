/*
 * Returns a new IfcAnnotationFillArea4X3 entity from each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;
internal sealed class IfcAnnotationFillAreaFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcAnnotationFillArea4X3();
    }
}
