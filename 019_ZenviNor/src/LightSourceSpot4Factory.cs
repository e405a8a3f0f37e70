/// <summary>
/// Returns a fresh IFC4 IfcLightSourceSpot4 entity instance on every call.
/// </summary>
internal sealed class LightSourceSpot4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcLightSourceSpot4();
    }
}
