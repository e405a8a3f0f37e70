/// <summary>
/// Supplies a new IFC2X3 area quantity entity on each call.
/// </summary>
internal sealed class QuantityAreaFactory2 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcQuantityArea2X3();
	}
}
