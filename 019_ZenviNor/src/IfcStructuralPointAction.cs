using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Each GetEntity call returns a new IfcStructuralPointAction4 instance.
/// </summary>
internal sealed class IfcStructuralPointAction : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralPointAction4();
	}
}
