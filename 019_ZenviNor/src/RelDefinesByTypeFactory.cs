using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates IFC4X3 defines-by-type relationship entities.
/// </summary>
internal sealed class RelDefinesByTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelDefinesByType4X3();
	}
}
