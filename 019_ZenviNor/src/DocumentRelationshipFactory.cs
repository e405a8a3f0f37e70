/// <summary>
/// Creates a new IFC4X3 document information relationship entity on every GetEntity call.
/// </summary>
internal sealed class DocumentRelationshipFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDocumentInformationRelationship4X3();
    }
}
