/*
 * Supplies a new IfcPHMeasure4 type instance on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class PhMeasureFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcPHMeasure4();
	}
}
