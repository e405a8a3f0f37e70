/// <summary>
/// Returns a new IfcGeometricSet4 entity on every GetEntity call.
/// </summary>
internal sealed class GeometricSetFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcGeometricSet4();
	}
}
