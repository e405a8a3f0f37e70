using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates IFC2X3 two dimensional offset curve entities.
/// </summary>
internal sealed class OffsetCurve2DEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcOffsetCurve2D2X3();
	}
}
