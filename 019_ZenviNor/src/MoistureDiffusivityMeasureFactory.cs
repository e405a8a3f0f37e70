/*
 * Each GetIfcType call returns a new IfcMoistureDiffusivityMeasure4 instance, every time.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class MoistureDiffusivityMeasureFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcMoistureDiffusivityMeasure4();
	}
}
