/*
 * Creates a new IfcSubContractResource4X3 on every GetEntity call, typed as IIfcEntity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcSubContractResource4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSubContractResource4X3();
    }
}
