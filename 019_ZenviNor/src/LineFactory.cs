/// <summary>
/// Supplies a new IFC4X3 line entity on each call.
/// </summary>
internal sealed class LineFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLine4X3();
	}
}
