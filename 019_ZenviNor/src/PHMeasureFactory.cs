/*
 * Makes a new IFC4X3 IfcPHMeasure4X3 type value on each call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class PHMeasureFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPHMeasure4X3();
	}
}
