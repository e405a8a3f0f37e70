/*
 * Returns a new IfcSeamCurve4X3 each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3SeamCurveFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSeamCurve4X3();
	}
}
