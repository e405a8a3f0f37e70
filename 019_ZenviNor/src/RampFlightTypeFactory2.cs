/// <summary>
/// Returns a new IFC4X3 ramp flight type entity on each call.
/// </summary>
internal sealed class RampFlightTypeFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRampFlightType4X3();
    }
}
