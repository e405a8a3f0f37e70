/*
 * Supplies a new IFC2X3 compound plane angle measure on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class CompoundPlaneAngleMeasure2X3TypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcCompoundPlaneAngleMeasure2X3();
	}
}
