/// <summary>
/// Returns a new IfcOutlet4X3 entity on every GetEntity call.
/// </summary>
internal sealed class OutletFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcOutlet4X3();
	}
}
