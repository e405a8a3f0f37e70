/*
 * Saves selected slides of a presentation as one image when a signature operation carries image
 * export save options. Both export methods follow the same path: log the start, pick page numbers
 * from the slide count, render those slides to image bytes and load them as an image. They then
 * resolve the save options, save the image and record the written length as the processed size.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SelneNo;

using GalnoRas.Signature.Options;

internal sealed class ImageExporter : TypeCache<ImageExporter>, IDocumentReader
{
    /// <summary>
    /// Returns null in every case, because the image goes to an output stream that the document
    /// creates rather than to the caller.
    /// </summary>
    public object ExportToImage(SignatureOperation operation)
    {
        object result = null;
        if (operation is SlidesSignatureRegistrar)
        {
            var registrar = operation as SlidesSignatureRegistrar;
            var options = registrar.GetSaveOptions() as ExportImageSaveOptions;
            // Operations with other save option types are left untouched, and nothing is logged
            // for them.
            if (options == null)
            {
                return result;
            }

            try
            {
                registrar.LogSaveStart();
                List<int> pages = options.GetPageNumbers(registrar.Presentation().Slides.Count);
                using (Image image = ImageLoader4.LoadImage(new MemoryStream(DocumentImageExporter.ExportImages(registrar.Presentation(), options, pages))))
                {
                    ImageOptionsBase imageOptions = ImageSaveOptions.ResolveImageOptions(registrar.GetLoadOptions(), registrar.GetSaveOptions(), image);
                    // The extension comes from the requested file format, with png as the fallback
                    // name.
                    string extension = ImageSaveOptions.GetFormatName(options.FileFormat, "png");
                    Stream output = registrar.GetDocument3().CreateOutputStream(extension);
                    image.Save(output, imageOptions);
                    operation.GetProgressTracker().SetProcessedSize(output.Length);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged with its exception and then rethrown, so the success logging
                // below runs only when saving completes.
                registrar.LogSaveResult(ex);
                throw ex;
            }

            ((SignatureOperation)registrar).LogSaveResult(null);
        }

        return result;
    }

    public object ExportToStream(Stream stream, SignatureOperation operation)
    {
        return this.ExportToStream(stream, operation, (object)false);
    }

    /// <summary>
    /// Unlike ExportToImage, this writes into the caller's stream. It returns the operation
    /// document's content, or null when there is no document, and it does not read parameter.
    /// </summary>
    public object ExportToStream(Stream stream, SignatureOperation operation, object parameter)
    {
        // The result is taken before any export, so it is returned even when no export happens.
        object result = operation.GetDocument()?.GetContent();
        if (operation is SlidesSignatureRegistrar)
        {
            var registrar = operation as SlidesSignatureRegistrar;
            var options = registrar.GetSaveOptions() as ExportImageSaveOptions;
            if (options == null)
            {
                return result;
            }

            try
            {
                registrar.LogSaveStart();
                List<int> pages = options.GetPageNumbers(registrar.Presentation().Slides.Count);
                using (Image image = ImageLoader4.LoadImage(new MemoryStream(DocumentImageExporter.ExportImages(registrar.Presentation(), options, pages))))
                {
                    ImageOptionsBase imageOptions = ImageSaveOptions.ResolveImageOptions(registrar.GetLoadOptions(), registrar.GetSaveOptions(), image);
                    ImageSaveOptions.GetFormatName(options.FileFormat, "png");
                    image.Save(stream, imageOptions);
                    operation.GetProgressTracker().SetProcessedSize(stream.Length);
                }
            }
            catch (Exception ex)
            {
                registrar.LogSaveResult(ex);
                throw ex;
            }

            ((SignatureOperation)registrar).LogSaveResult(null);
        }

        return result;
    }
}
