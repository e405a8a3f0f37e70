/*
 * Returns a newly created IfcPropertySet4 entity on each GetEntity call, through the
 * IEntityProvider2 interface.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates IfcPropertySet4 entities.
/// </summary>
internal sealed class IfcPropertySetFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPropertySet4();
    }
}
