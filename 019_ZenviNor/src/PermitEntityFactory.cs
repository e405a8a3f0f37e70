using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates IFC4 permit entities.
/// </summary>
internal sealed class PermitEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPermit4();
	}
}
