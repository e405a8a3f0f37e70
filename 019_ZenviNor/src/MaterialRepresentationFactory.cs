/// <summary>
/// Returns a new IFC4X3 material definition representation entity on each call.
/// </summary>
internal sealed class MaterialRepresentationFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialDefinitionRepresentation4X3();
    }
}
