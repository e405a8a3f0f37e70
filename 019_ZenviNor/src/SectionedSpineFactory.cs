/// <summary>
/// Returns a new IfcSectionedSpine4 entity on every GetEntity call.
/// </summary>
internal sealed class SectionedSpineFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSectionedSpine4();
	}
}
