/*
 * Supplies a new IfcTimeOrRatioSelect4 instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class TimeOrRatioSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcTimeOrRatioSelect4();
    }
}
