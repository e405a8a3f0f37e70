/*
 * Returns a newly constructed IfcMotorConnection4 entity on each GetEntity call, behind the
 * IEntityProvider2 interface.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates IfcMotorConnection4 entities.
/// </summary>
internal sealed class IfcMotorConnectionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMotorConnection4();
    }
}
