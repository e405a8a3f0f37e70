/*
 * Supplies a new IfcRelAssociatesLibrary4X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class AssociatesLibraryFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelAssociatesLibrary4X3();
    }
}
