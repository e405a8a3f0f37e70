/// <summary>
/// Creates a new IFC4X3 section properties entity on every call.
/// </summary>
internal sealed class SectionPropertiesFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSectionProperties4X3();
}
