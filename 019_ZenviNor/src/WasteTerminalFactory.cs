/// <summary>
/// Creates a new IFC4 waste terminal entity on every GetEntity call.
/// </summary>
internal sealed class WasteTerminalFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcWasteTerminal4();
    }
}
