/// <summary>
/// Supplies a new IFC4 standard-case window entity on each call.
/// </summary>
internal sealed class WindowStandardCaseFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcWindowStandardCase4();
	}
}
