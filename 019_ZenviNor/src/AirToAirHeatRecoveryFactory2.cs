/*
 * Supplies a new IFC4X3 air-to-air heat recovery entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class AirToAirHeatRecoveryFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcAirToAirHeatRecovery4X3(); }
}
