/// <summary>
/// Returns a new IfcDocumentInformation4X3 entity on every GetEntity call.
/// </summary>
internal sealed class DocumentInformationFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDocumentInformation4X3();
	}
}
