/*
 * Creates a new IfcDoorStyle4 on every GetEntity call, typed as IIfcEntity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcDoorStyle4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDoorStyle4();
    }
}
