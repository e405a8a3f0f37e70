/// <summary>
/// Returns a new IfcTextStyleForDefinedFont4 entity on every GetEntity call.
/// </summary>
internal sealed class TextStyleForDefinedFontFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTextStyleForDefinedFont4();
	}
}
