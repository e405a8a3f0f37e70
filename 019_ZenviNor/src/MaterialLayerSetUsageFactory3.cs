using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Each call yields a fresh IFC2X3 material layer set usage entity.
/// </summary>
internal sealed class MaterialLayerSetUsageFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMaterialLayerSetUsage2X3();
    }
}
