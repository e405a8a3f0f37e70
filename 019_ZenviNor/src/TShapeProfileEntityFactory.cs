/*
 * Creates a fresh IFC4X3 T-shape profile definition entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class TShapeProfileEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTShapeProfileDef4X3();
    }
}
