/*
 * Returns a new IfcOwnerHistory4X3 entity object from each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;
internal sealed class IfcOwnerHistoryFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcOwnerHistory4X3();
    }
}
