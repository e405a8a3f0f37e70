/*
 * Returns a new IFC2X3 IfcTimeStamp2X3 type on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class IfcTimeStamp2X3Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcTimeStamp2X3();
	}
}
