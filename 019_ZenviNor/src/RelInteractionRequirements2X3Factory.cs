/// <summary>
/// Supplies a newly constructed IFC2X3 IfcRelInteractionRequirements2X3 entity on each GetEntity
/// call.
/// </summary>
internal sealed class RelInteractionRequirements2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelInteractionRequirements2X3();
    }
}
