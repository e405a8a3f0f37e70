/// <summary>
/// Returns a new IFC2X3 IfcWasteTerminalType entity from each GetEntity call.
/// </summary>
internal sealed class WasteTerminalTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcWasteTerminalType2X3();
    }
}
