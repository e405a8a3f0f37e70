using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Returns a new IFC4X3 material layer set usage entity on each call.
/// </summary>
internal sealed class MaterialLayerSetUsageFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcMaterialLayerSetUsage4X3();
	}
}
