/*
 * Hands out a new IfcPlanarForceMeasure4X3 type value each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc;

internal sealed class PlanarForceTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcPlanarForceMeasure4X3();
	}
}
