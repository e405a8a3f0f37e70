/*
 * Returns a new IFC2X3 draughting callout element type on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class DraughtingCalloutElementTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcDraughtingCalloutElement2X3();
	}
}
