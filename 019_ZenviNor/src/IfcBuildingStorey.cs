using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Each GetEntity call returns a new IfcBuildingStorey2X3 instance.
/// </summary>
internal sealed class IfcBuildingStorey : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcBuildingStorey2X3();
	}
}
