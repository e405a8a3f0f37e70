/// <summary>
/// Implements IEntityProvider2 by returning a new IFC2X3 IfcConstructionMaterialResource2X3
/// instance on every call.
/// </summary>
internal sealed class Ifc2X3ConstructionMaterialResourceFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcConstructionMaterialResource2X3(); }
}
