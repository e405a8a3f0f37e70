/// <summary>
/// Creates IfcElectricMotor entities.
/// </summary>
internal sealed class ElectricMotorFactory : IEntityProvider2
{
    /// <summary>
    /// Returns a new IFC4 instance on every call.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcElectricMotor4();
    }
}
