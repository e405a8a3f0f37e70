/// <summary>
/// Supplies a new IFC4X3 count quantity entity on each call.
/// </summary>
internal sealed class QuantityCountFactory2 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcQuantityCount4X3();
	}
}
