/// <summary>
/// Returns a new IfcPile4X3 entity on every GetEntity call.
/// </summary>
internal sealed class PileFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPile4X3();
	}
}
