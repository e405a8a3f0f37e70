/*
 * Returns a new IfcMonthInYearNumber4 type value on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcMonthInYearNumberFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcMonthInYearNumber4();
	}
}
