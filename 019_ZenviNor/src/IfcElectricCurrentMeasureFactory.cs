/*
 * Returns a new IfcElectricCurrentMeasure4 type value on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcElectricCurrentMeasureFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcElectricCurrentMeasure4();
	}
}
