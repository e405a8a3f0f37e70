/*
 * Writes the signed word-processing document held by a render context to a stream, choosing a save
 * format from the load and save options. Both export entry points funnel into the three-argument
 * ExportToStream, which logs the start and the outcome of the save, reports the stream length as
 * progress, and then drops the context's document references. A password from the options switches
 * the save to an options object built by CreateSaveOptions instead of a bare format.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Saving;

/// <summary>
///     Saves signed word processing documents.
/// </summary>
internal sealed class DocumentSignatureSaver : TypeCache<DocumentSignatureSaver>, IDocumentReader
{
    /// <summary>
    ///     Saves the document of the operation to the output stream.
    /// </summary>
    /// <param name="outputStream">Output document stream.</param>
    /// <param name="operation">Signature operation.</param>
    /// <returns>The operation context.</returns>
    public object ExportToStream(Stream outputStream, SignatureOperation operation)
    {
        // Delegates to the full overload, so logging, progress and document release are identical
        // for both entry points.
        return ExportToStream(outputStream, operation, false);
    }

    /// <summary>
    ///     Saves the document of the operation to a stream created for the output extension.
    /// </summary>
    /// <param name="operation">Signature operation.</param>
    /// <returns>The operation context or null.</returns>
    public object ExportToImage(SignatureOperation operation)
    {
        object result = null;
        // Any other operation kind creates no stream and yields null.
        if (operation is DocumentRenderContext)
        {
            var context = operation as DocumentRenderContext;
            // The password can come from the load options or the save options; any non-empty value
            // marks the output as encrypted.
            bool needsEncryption = !string.IsNullOrEmpty(SignatureOptionsMapper.GetPassword(context.GetLoadOptions(), context.GetSaveOptions()));
            // The encryption flag is passed on because it can change the resolved extension, so
            // the created stream's extension matches what ExportToStream will later write.
            string extension = GalnoRas.Signature.Options.WordProcessingSaveOptions.GetOutputExtension(context.GetLoadOptions(), context.GetSaveOptions(), needsEncryption);
            Stream outputStream = context.GetDocument3().CreateStream(extension);
            result = ExportToStream(outputStream, operation, false);
        }
        return result;
    }

    /// <summary>
    ///     Saves the document of the operation to the output stream.
    /// </summary>
    /// <param name="outputStream">Output document stream.</param>
    /// <param name="operation">Signature operation.</param>
    /// <param name="state">Additional state.</param>
    /// <returns>The operation context.</returns>
    public object ExportToStream(Stream outputStream, SignatureOperation operation, object state)
    {
        var context = operation as DocumentRenderContext;
        Exception exception = null;
        try
        {
            // Start is logged before any work so that the finally block always has a matching
            // result entry.
            operation.LogSaveStart();
            // With no document loaded nothing is written, yet the context is still returned and a
            // successful result is logged.
            if (context.Document != null)
            {
                string password = SignatureOptionsMapper.GetPassword(context.GetLoadOptions(), context.GetSaveOptions());
                bool needsEncryption = !string.IsNullOrEmpty(password);
                // Uses the same password and flag rule as ExportToImage, so format and extension
                // resolve consistently.
                SaveFormat saveFormat = GalnoRas.Signature.Options.WordProcessingSaveOptions.ResolveSaveFormat(context.GetLoadOptions(), context.GetSaveOptions(), needsEncryption);
                try
                {
                    // Without a password the format enum alone is enough; with one, a SaveOptions
                    // object is needed to carry the password.
                    if (!needsEncryption)
                    {
                        context.Document.Save(outputStream, saveFormat);
                    }
                    else
                    {
                        SaveOptions saveOptions = CreateSaveOptions(saveFormat, password);
                        context.Document.Save(outputStream, saveOptions);
                    }
                    // Reads Length after saving, so the progress reflects the bytes written to
                    // this stream.
                    operation.GetProgressTracker().UpdateProgress(outputStream.Length);
                }
                finally
                {
                    // Runs even when saving throws, so a failed save also releases both document
                    // references.
                    context.Document = null;
                    context.SetDocument((LoadResult)null);
                }
            }
        }
        catch (Exception ex)
        {
            // Captured so LogSaveResult gets the failure; on success it stays null.
            exception = ex;
            throw;
        }
        finally
        {
            operation.LogSaveResult(exception);
        }
        // Returns the context cast from the operation, not a new object.
        return context;
    }

    /// <summary>
    ///     Creates save options for the specified format.
    /// </summary>
    /// <param name="saveFormat">Save format.</param>
    /// <param name="password">Document password.</param>
    /// <returns>Save options or null when the format is not supported.</returns>
    internal static SaveOptions CreateSaveOptions(SaveFormat saveFormat, string password)
    {
        // Formats outside the switch leave this null.
        SaveOptions saveOptions = null;
        switch (saveFormat)
        {
            // The password is set only for the OOXML and Flat OPC group; for example Rtf or Doc
            // get options with no password assigned here.
            case SaveFormat.Doc:
            case SaveFormat.Dot:
                saveOptions = new DocSaveOptions(saveFormat);
                break;

            case SaveFormat.Docx:
            case SaveFormat.Docm:
            case SaveFormat.Dotx:
            case SaveFormat.Dotm:
            case SaveFormat.FlatOpc:
            case SaveFormat.FlatOpcMacroEnabled:
            case SaveFormat.FlatOpcTemplate:
            case SaveFormat.FlatOpcTemplateMacroEnabled:
                saveOptions = new OoxmlSaveOptions(saveFormat) { Password = password };
                break;

            case SaveFormat.Rtf:
                saveOptions = new RtfSaveOptions();
                break;

            case SaveFormat.WordML:
                saveOptions = new WordML2003SaveOptions();
                break;

            case SaveFormat.Pdf:
                saveOptions = new PdfSaveOptions();
                break;

            case SaveFormat.Xps:
                saveOptions = new XpsSaveOptions(saveFormat);
                break;

            case SaveFormat.Ps:
                saveOptions = new PsSaveOptions();
                break;

            case SaveFormat.Html:
            case SaveFormat.Mhtml:
            case SaveFormat.Epub:
            case SaveFormat.Azw3:
                saveOptions = new HtmlSaveOptions(saveFormat);
                break;

            case SaveFormat.Odt:
            case SaveFormat.Ott:
                saveOptions = new OdtSaveOptions(saveFormat);
                break;

            case SaveFormat.Text:
                saveOptions = new TxtSaveOptions();
                break;

            case SaveFormat.Svg:
            case SaveFormat.Tiff:
            case SaveFormat.Png:
            case SaveFormat.Bmp:
            case SaveFormat.Emf:
            case SaveFormat.Jpeg:
            case SaveFormat.Gif:
                saveOptions = new ImageSaveOptions(saveFormat);
                break;
        }
        return saveOptions;
    }
}
