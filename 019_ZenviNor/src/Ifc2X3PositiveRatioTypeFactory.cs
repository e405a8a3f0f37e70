/*
 * Supplies a new IFC2X3 positive ratio measure type instance on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class Ifc2X3PositiveRatioTypeFactory : IIfcTypeProvider
	{
		public IIfcType GetIfcType()
		{
			return new IfcPositiveRatioMeasure2X3();
		}
	}
