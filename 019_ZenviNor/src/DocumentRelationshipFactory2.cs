/// <summary>
/// Returns a new IFC2X3 document information relationship entity on each call.
/// </summary>
internal sealed class DocumentRelationshipFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDocumentInformationRelationship2X3();
    }
}
