/*
 * Provides a new IfcProjectLibrary4X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class ProjectLibraryFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcProjectLibrary4X3();
    }
}
