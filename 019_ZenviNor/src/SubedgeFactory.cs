/// <summary>
/// Returns a new IfcSubedge4X3 entity on every GetEntity call.
/// </summary>
internal sealed class SubedgeFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSubedge4X3();
	}
}
