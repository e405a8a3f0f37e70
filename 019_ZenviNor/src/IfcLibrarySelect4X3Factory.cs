/*
 * Returns a new IFC4X3 IfcLibrarySelect4X3 type on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcLibrarySelect4X3Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcLibrarySelect4X3();
	}
}
