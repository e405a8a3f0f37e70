/*
 * Creates a new IFC4 material profile set entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4MaterialProfileSetFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMaterialProfileSet4();
    }
}
