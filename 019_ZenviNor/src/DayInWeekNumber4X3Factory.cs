/*
 * GetIfcType returns a new IfcDayInWeekNumber4X3 instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class DayInWeekNumber4X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcDayInWeekNumber4X3();
    }
}
