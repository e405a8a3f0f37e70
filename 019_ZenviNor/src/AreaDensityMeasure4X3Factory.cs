/*
 * Creates a fresh IfcAreaDensityMeasure4X3 object on every GetIfcType call, acting as its
 * IIfcTypeProvider.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class AreaDensityMeasure4X3Factory : IIfcTypeProvider
	{
		public IIfcType GetIfcType()
		{
			return new IfcAreaDensityMeasure4X3();
		}
	}
