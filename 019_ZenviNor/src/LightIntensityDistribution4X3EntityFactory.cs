/// <summary>
/// Supplies a new IfcLightIntensityDistribution4X3 entity each time GetEntity is called.
/// </summary>
internal sealed class LightIntensityDistribution4X3EntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLightIntensityDistribution4X3();
    }
}
