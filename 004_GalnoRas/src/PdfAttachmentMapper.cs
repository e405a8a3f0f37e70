/// <summary>
/// Copies a file specification's description, MIME type and name onto a new metadata PdfAttachment;
/// no other fields are set.
/// </summary>
internal sealed class PdfAttachmentMapper
{
	public GalnoRas.Metadata.Formats.Document.PdfAttachment MapAttachment(DraneZo.FileSpecification fileSpecification)
	{
		GalnoRas.Metadata.Formats.Document.PdfAttachment attachment = new GalnoRas.Metadata.Formats.Document.PdfAttachment();
		attachment.SetDescription(fileSpecification.Description);
		attachment.SetMimeType(fileSpecification.MIMEType);
		attachment.SetName(fileSpecification.Name);
		return attachment;
	}
}
