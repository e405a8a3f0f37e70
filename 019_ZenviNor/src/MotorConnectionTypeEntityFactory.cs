/*
 * Provider that returns a new IFC4 IfcMotorConnectionType entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class MotorConnectionTypeEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMotorConnectionType4();
    }
}
