/*
 * Hands out a new IfcMomentOfInertiaMeasure2X3 type value each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc;

internal sealed class MomentOfInertiaTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcMomentOfInertiaMeasure2X3();
	}
}
