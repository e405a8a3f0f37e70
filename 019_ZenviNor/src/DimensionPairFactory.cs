/// <summary>
/// Returns a new IfcDimensionPair2X3 entity on every GetEntity call.
/// </summary>
internal sealed class DimensionPairFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDimensionPair2X3();
	}
}
