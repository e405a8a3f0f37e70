/// <summary>
/// Returns a fresh IFC2X3 IfcPropertySet2X3 entity instance on every call.
/// </summary>
internal sealed class PropertySet2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPropertySet2X3();
    }
}
