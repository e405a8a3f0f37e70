/*
 * Supplies a new IfcFireSuppressionTerminal4X3 on each GetEntity call through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class FireSuppressionTerminalFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFireSuppressionTerminal4X3();
    }
}
