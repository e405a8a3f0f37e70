/*
 * Supplies a fresh IfcWasteTerminalType4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcWasteTerminalType4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcWasteTerminalType4X3();
    }
}
