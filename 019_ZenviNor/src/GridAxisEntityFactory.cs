using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates IFC2X3 grid axis entities.
/// </summary>
internal sealed class GridAxisEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcGridAxis2X3();
	}
}
