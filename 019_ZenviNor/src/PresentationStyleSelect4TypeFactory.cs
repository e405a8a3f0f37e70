/*
 * Supplies a new IFC4 presentation style select type on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class PresentationStyleSelect4TypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcPresentationStyleSelect4();
	}
}
