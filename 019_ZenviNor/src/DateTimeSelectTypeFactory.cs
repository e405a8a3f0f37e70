/*
 * Returns a new IFC2X3 date-time select type instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class DateTimeSelectTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcDateTimeSelect2X3();
	}
}
