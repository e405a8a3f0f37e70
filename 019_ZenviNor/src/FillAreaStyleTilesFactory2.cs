/// <summary>
/// Supplies a new IFC2X3 fill area style tiles entity on each call.
/// </summary>
internal sealed class FillAreaStyleTilesFactory2 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFillAreaStyleTiles2X3();
	}
}
