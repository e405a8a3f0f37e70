/*
 * Returns a new IfcMeasureValue2X3 for each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class MeasureValue2X3Factory : IIfcTypeProvider
	{
		public IIfcType GetIfcType()
		{
			return new IfcMeasureValue2X3();
		}
	}
