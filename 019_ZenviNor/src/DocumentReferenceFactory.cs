/*
 * Supplies a new IfcDocumentReference2X3 entity object on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

#nullable disable
internal sealed class DocumentReferenceFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcDocumentReference2X3();
}
