/*
 * Creates a new IFC2X3 warping constant measure type value on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class WarpingConstantFactory2 : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcWarpingConstantMeasure2X3();
	}
}
