/// <summary>
/// Creates a new IFC2X3 ramp flight entity on every GetEntity call and returns it as IIfcEntity.
/// </summary>
internal sealed class RampFlightFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity
        GetEntity()
    {
        return
            new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRampFlight2X3();
    }
}
