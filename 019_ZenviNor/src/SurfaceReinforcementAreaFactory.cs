/// <summary>
/// Returns a new IfcSurfaceReinforcementArea4X3 entity on every GetEntity call.
/// </summary>
internal sealed class SurfaceReinforcementAreaFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSurfaceReinforcementArea4X3();
	}
}
