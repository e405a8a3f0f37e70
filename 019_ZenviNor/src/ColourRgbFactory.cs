/*
 * Hands out a new IFC4X3 colour RGB entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ColourRgbFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcColourRgb4X3();
	}
}
