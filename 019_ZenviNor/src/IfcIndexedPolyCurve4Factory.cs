/*
 * Returns a new IfcIndexedPolyCurve4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcIndexedPolyCurve4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcIndexedPolyCurve4();
	}
}
