/*
 * Each GetEntity call returns a new IFC2X3 IfcRelAssociatesClassification2X3 entity, never a
 * shared one.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcRelAssociatesClassificationFactory2X3 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcRelAssociatesClassification2X3();
    }
}
