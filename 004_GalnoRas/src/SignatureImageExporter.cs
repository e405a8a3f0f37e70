/*
 * Renders pages of a signable document's PDF to one image and saves it to a stream. ExportToImage
 * asks ImageSaveOptions.GetFormatName for an extension, passing "png" as its second argument, gets
 * the output stream for it from the document, then calls ExportToStream. That method picks pages
 * from the export options, exports them through DocumentImageExporter, reloads the bytes as an
 * image and saves it with options resolved from the load and save settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SelneNo;
using GalnoRas.Signature.Options;

sealed class SignatureImageExporter : TypeCache<SignatureImageExporter>, IDocumentReader
{
    public object ExportToImage(SignatureOperation operation)
    {
        string extension = null;
        Stream outputStream = null;
        object generated = null;

        // Operations that are not a SignableDocument skip the export.
        if (operation is SignableDocument)
        {
            extension = ImageSaveOptions.GetFormatName(((operation as SignableDocument).GetSaveOptions() as ExportImageSaveOptions).FileFormat, "png");
            outputStream = (operation as SignableDocument).GetDocument3().GetStream(extension);

            ExportToStream(outputStream, operation);
        }

        return generated;
    }

    public object ExportToStream(Stream output, SignatureOperation operation)
    {
        return ExportToStream(output, operation, false);
    }

    public object ExportToStream(Stream output, SignatureOperation operation, object setting)
    {
        object generated = operation.GetDocument().CreateResult();
        SignableDocument pdfContext = operation as SignableDocument;

        // Get export options
        ExportImageSaveOptions exportImageSaveOptions = pdfContext.GetSaveOptions() as ExportImageSaveOptions;
        // Without ExportImageSaveOptions nothing is written and only the result from CreateResult
        // is returned.
        if (exportImageSaveOptions != null)
        {
            try
            {
                pdfContext.LogSaveStart();

                List<int> pageNumbers = exportImageSaveOptions.PageNumbersToSave(pdfContext.PdfDocument().Pages.Count);
                using (Image image = ImageLoader4.LoadImage(new MemoryStream(DocumentImageExporter.ExportImages(pdfContext.PdfDocument(), exportImageSaveOptions, pageNumbers))))
                {
                    SelneNo.ImageOptionsBase imageOptions = ImageSaveOptions.ResolveImageOptions(pdfContext.GetLoadOptions(), pdfContext.GetSaveOptions(), image);
                    image.Save(output, imageOptions);
                }
                pdfContext.PdfDocument().Dispose();

                // Progress is set to the output length, so the stream must support reading Length.
                operation.GetProgressTracker().SetPosition(output.Length);
            }
            catch (Exception e)
            {
                pdfContext.LogSaveResult(e);
                throw e;
            };

            ((SignatureOperation)pdfContext).LogSaveResult(null);
        }

        return generated;
    }
}
