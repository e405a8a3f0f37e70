/// <summary>
/// Creates a new IFC4 IfcSwitchingDevice4 entity on each GetEntity call.
/// </summary>
internal sealed class SwitchingDeviceFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSwitchingDevice4();
    }
}
