using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates IFC2X3 center line profile definition entities.
/// </summary>
internal sealed class CenterLineProfileEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCenterLineProfileDef2X3();
	}
}
