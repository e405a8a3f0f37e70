/*
 * Produces a new IfcLibraryReference4 instance each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class LibraryReferenceEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcLibraryReference4();
	}
}
