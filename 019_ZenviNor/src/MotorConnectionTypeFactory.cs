/// <summary>
/// Returns a new IFC2X3 motor connection type entity on each call.
/// </summary>
internal sealed class MotorConnectionTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMotorConnectionType2X3();
    }
}
