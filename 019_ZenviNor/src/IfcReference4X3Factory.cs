/// <summary>
/// Creates a new IFC4X3 IfcReference4X3 entity on each GetEntity call.
/// </summary>
internal sealed class IfcReference4X3Factory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcReference4X3();
	}
}
