/// <summary>
/// Provides a new IfcPropertySetTemplate4X3 entity object each time GetEntity is called.
/// </summary>
internal sealed class PropertySetTemplate4X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPropertySetTemplate4X3();
    }
}
