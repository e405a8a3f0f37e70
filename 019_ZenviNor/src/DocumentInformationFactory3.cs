/*
 * Provides a new IfcDocumentInformation2X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class DocumentInformationFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDocumentInformation2X3();
    }
}
