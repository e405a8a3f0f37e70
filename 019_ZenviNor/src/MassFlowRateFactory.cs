/*
 * Supplies a new IfcMassFlowRateMeasure4X3 type instance on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class MassFlowRateFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcMassFlowRateMeasure4X3();
	}
}
