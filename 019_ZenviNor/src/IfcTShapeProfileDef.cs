/*
 * Supplies a new IfcTShapeProfileDef4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcTShapeProfileDef : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcTShapeProfileDef4();
    }
}
