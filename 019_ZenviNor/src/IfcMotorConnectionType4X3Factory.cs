/// <summary>
/// Produces a fresh IFC4X3 IfcMotorConnectionType4X3 entity on every GetEntity call.
/// </summary>
internal sealed class IfcMotorConnectionType4X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMotorConnectionType4X3();
    }
}
