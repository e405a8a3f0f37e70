/// <summary>
/// Returns a new IfcLightSourcePositional2X3 entity on every GetEntity call.
/// </summary>
internal sealed class LightSourcePositionalFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcLightSourcePositional2X3();
	}
}
