/*
 * Creates a new IfcMassFlowRateMeasure2X3 on every GetIfcType call, typed as IIfcType.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class IfcMassFlowRateMeasure2X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMassFlowRateMeasure2X3();
    }
}
