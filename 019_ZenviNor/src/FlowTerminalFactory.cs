/*
 * Supplies a new IFC4 flow terminal entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class FlowTerminalFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFlowTerminal4();
    }
}
