/// <summary>
/// Returns a new IfcFacetedBrep4X3 entity on every GetEntity call.
/// </summary>
internal sealed class FacetedBrepFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFacetedBrep4X3();
	}
}
