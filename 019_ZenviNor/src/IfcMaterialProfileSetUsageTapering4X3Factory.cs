/*
 * Returns a new IFC4X3 IfcMaterialProfileSetUsageTapering4X3 entity on every GetEntity call, never
 * shared.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcMaterialProfileSetUsageTapering4X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialProfileSetUsageTapering4X3();
    }
}
