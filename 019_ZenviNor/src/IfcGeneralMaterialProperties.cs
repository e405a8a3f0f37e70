/*
 * Supplies a fresh IFC2X3 IfcGeneralMaterialProperties2X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcGeneralMaterialProperties : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcGeneralMaterialProperties2X3();
    }
}
