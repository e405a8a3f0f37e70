/// <summary>
/// Creates a new IfcVertexPoint4 entity each time GetEntity is called.
/// </summary>
internal sealed class IfcVertexPointFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcVertexPoint4();
	}
}
