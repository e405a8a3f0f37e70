/*
 * Supplies a new IfcDayInMonthNumber4 type instance on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class DayInMonthNumberFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcDayInMonthNumber4();
	}
}
