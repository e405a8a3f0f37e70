/*
 * Returns a new IfcCurvatureMeasure4X3 value from every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class CurvatureMeasureFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcCurvatureMeasure4X3();
	}
}
