using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates IFC4X3 asset entities.
/// </summary>
internal sealed class AssetEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcAsset4X3();
	}
}
