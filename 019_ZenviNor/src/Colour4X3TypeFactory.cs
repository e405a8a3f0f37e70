/*
 * Supplies a new IFC4X3 colour type instance on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Colour4X3TypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcColour4X3();
	}
}
