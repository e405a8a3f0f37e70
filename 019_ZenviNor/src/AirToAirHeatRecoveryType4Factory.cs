/// <summary>
/// Creates a new IFC4 IfcAirToAirHeatRecoveryType4 entity on each GetEntity call.
/// </summary>
internal sealed class AirToAirHeatRecoveryType4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAirToAirHeatRecoveryType4();
    }
}
