/// <summary>
/// Gives the IFC 4x3 sensor entity.
/// </summary>
internal sealed class SensorFactory : IEntityProvider2
{
    // Creating a new ifc 4x3 implementation

    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSensor4X3();
    }
}
