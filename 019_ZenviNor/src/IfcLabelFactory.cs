/*
 * Returns a new IfcLabel4 type value on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcLabelFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcLabel4();
	}
}
