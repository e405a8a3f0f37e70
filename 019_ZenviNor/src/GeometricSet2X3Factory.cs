/// <summary>
/// Returns a new IfcGeometricSet2X3 entity on every GetEntity call.
/// </summary>
internal sealed class GeometricSet2X3Factory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcGeometricSet2X3();
	}
}
