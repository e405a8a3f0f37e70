/*
 * Creates a new, empty IfcMotorConnection4X3 entity on each call to GetEntity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.Types.Primitive;

internal sealed class MotorConnectionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMotorConnection4X3();
    }
}
