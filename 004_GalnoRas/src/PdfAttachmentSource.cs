/*
 * Lists or deletes the embedded files of the PDF held in the handler's context. GetAttachments
 * maps each file specification and logs and skips any that fail. Run deletes all embedded files
 * and logs a warning on failure.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Formats.Document;

internal sealed class PdfAttachmentSource : ContextualOperation
{
    private readonly PdfAttachmentMapper mapper;

    public PdfAttachmentSource(PdfMetadataHandler handler) : base(handler)
    {
        this.mapper = new PdfAttachmentMapper();
    }

    public PdfAttachment[] GetAttachments()
    {
        List<PdfAttachment> pdfAttachmentList = new List<PdfAttachment>();
        foreach (DraneZo.FileSpecification pdfFileSpecification in this.GetContext().GetValue().EmbeddedFiles)
        {
            try
            {
                pdfAttachmentList.Add(this.mapper.MapAttachment(pdfFileSpecification));
            }
            catch
            {
                GalnoRas.Metadata.Logging.Logging.LogWarning("Get PdfAttachment Error");
            }
        }
        // Returns null instead of an empty array when nothing was mapped, so callers must check
        // for null.
        if (pdfAttachmentList.Count > 0)
            return pdfAttachmentList.ToArray();
        return (PdfAttachment[])null;
    }

    public override void Run()
    {
        try
        {
            this.GetContext().GetValue().EmbeddedFiles.Delete();
        }
        catch
        {
            string message = "Clear PdfAttachment Error";
            GalnoRas.Metadata.Logging.Logging.LogWarning(message);
        }
    }
}
