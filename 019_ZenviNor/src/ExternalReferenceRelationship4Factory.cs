/*
 * GetEntity returns a new IfcExternalReferenceRelationship4 entity each time it is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ExternalReferenceRelationship4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcExternalReferenceRelationship4();
    }
}
