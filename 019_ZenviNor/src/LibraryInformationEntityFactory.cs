/*
 * Returns a newly constructed IfcLibraryInformation4 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class LibraryInformationEntityFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcLibraryInformation4();
	}
}
