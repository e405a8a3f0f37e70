using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates IFC2X3 two dimensional composite curve entities.
/// </summary>
internal sealed class CompositeCurve2DEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new Ifc2DCompositeCurve2X3();
	}
}
