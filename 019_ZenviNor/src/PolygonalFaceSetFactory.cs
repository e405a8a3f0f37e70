using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates IFC4X3 polygonal face set entities.
/// </summary>
internal sealed class PolygonalFaceSetFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPolygonalFaceSet4X3();
	}
}
