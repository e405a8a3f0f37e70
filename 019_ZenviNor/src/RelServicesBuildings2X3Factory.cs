/// <summary>
/// Supplies a newly constructed IFC2X3 IfcRelServicesBuildings2X3 entity on each GetEntity call.
/// </summary>
internal sealed class RelServicesBuildings2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelServicesBuildings2X3();
    }
}
