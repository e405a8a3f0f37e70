/// <summary>
/// Creates a new IfcBeam4 entity each time GetEntity is called.
/// </summary>
internal sealed class IfcBeamFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBeam4();
	}
}
