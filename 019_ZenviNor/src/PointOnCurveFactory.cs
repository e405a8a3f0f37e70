/// <summary>
/// Returns a new IfcPointOnCurve4X3 entity on every GetEntity call.
/// </summary>
internal sealed class PointOnCurveFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPointOnCurve4X3();
	}
}
