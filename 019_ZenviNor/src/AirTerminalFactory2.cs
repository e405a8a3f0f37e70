/*
 * Provides a new IfcAirTerminal4 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class AirTerminalFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAirTerminal4();
    }
}
