/*
 * Gives callers a new IfcMassFlowRateMeasure4 value from every GetIfcType call, through the
 * IIfcTypeProvider interface.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Creates IfcMassFlowRateMeasure4 values.
/// </summary>
internal sealed class IfcMassFlowRateMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMassFlowRateMeasure4();
    }
}
