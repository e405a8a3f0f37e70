/// <summary>
/// Returns a new IfcWindow4 entity on every GetEntity call.
/// </summary>
internal sealed class WindowFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcWindow4();
	}
}
