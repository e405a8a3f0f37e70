/*
 * Returns a new IfcMaterialProfileSetUsageTapering4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class MaterialProfileSetUsageTapering4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMaterialProfileSetUsageTapering4();
    }
}
