/*
 * Each GetEntity call returns a new IFC4 IfcSubContractResourceType4 entity instance.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcSubContractResourceTypeFactory4 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcSubContractResourceType4();
    }
}
