/*
 * Returns a new IfcPointOnCurve2X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcPointOnCurveFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPointOnCurve2X3();
	}
}
