/*
 * Each GetIfcType call returns a new IfcTextDecoration2X3 instance.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class TextDecorationTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcTextDecoration2X3();
	}
}
