/*
 * Creates a new IfcDateTime4X3 type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc;

internal sealed class DateTimeTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcDateTime4X3();
	}
}
