/*
 * Provides a new IfcWarpingMomentMeasure4X3 on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class WarpingMomentMeasure4X3Factory : IIfcTypeProvider
	{
		public IIfcType GetIfcType()
		{
			return new IfcWarpingMomentMeasure4X3();
		}
	}
