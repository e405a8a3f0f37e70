/*
 * Supplies a new IfcKinematicViscosityMeasure4X3 each time a type is requested.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcKinematicViscosityTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcKinematicViscosityMeasure4X3();
	}
}
