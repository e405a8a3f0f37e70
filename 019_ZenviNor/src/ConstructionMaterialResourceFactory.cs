/// <summary>
/// Returns a new IFC4 construction material resource entity on every call.
/// </summary>
internal sealed class ConstructionMaterialResourceFactory:IEntityProvider2
{
public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
=>new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcConstructionMaterialResource4();
}
