/*
 * Supplies a new IFC2X3 day-in-month number type on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class Ifc2X3DayInMonthFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcDayInMonthNumber2X3();
    }
}
