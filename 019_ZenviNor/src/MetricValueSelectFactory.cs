/*
 * Creates a fresh IFC4X3 metric value select type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class MetricValueSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMetricValueSelect4X3();
    }
}
