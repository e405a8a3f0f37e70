/// <summary>
/// Returns a new IfcSpatialZone4 entity on every GetEntity call.
/// </summary>
internal sealed class Ifc4SpatialZoneFactory : IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSpatialZone4();
    }
}
