/// <summary>
/// Returns a new IfcValve4 entity on every GetEntity call.
/// </summary>
internal sealed class ValveFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcValve4();
	}
}
