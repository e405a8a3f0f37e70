/*
 * Returns a new IfcSpatialZoneType4X3 entity object from each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;
internal sealed class IfcSpatialZoneTypeFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSpatialZoneType4X3();
    }
}
