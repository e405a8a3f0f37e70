/*
 * Returns a new IfcStructuredDimensionCallout2X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcStructuredDimensionCalloutFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuredDimensionCallout2X3();
	}
}
