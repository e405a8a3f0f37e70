/*
 * Renders the ZenbeMex document of a WordsSignSession into an image for ExportImageSaveOptions.
 * SaveToImage names an output stream after the export format and hands it to SaveToStream, which
 * forwards to SaveToStreamWithOptions. That method copies the document through an in-memory Docx
 * round trip and picks the pages to export. It then loads the exported page bytes as one SelneNo
 * image, saves it with format-specific options to the output and assigns the stream to the
 * session.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class WordsToImageSaver : SingletonBase<WordsToImageSaver>, ISaveHandler
{
    private int frameIndex;

    public WordsToImageSaver() : base()
    {
    }

    public int GetFrameIndex()
    {
        return frameIndex;
    }

    public void SetFrameIndex(int value)
    {
        frameIndex = value;
    }

    public object SaveToImage(SignatureOperation operation)
    {
        // Any other operation type writes nothing, and null is returned either way.
        if (operation is WordsSignSession)
        {
            WordsSignSession session = operation as WordsSignSession;
            // The save options must be ExportImageSaveOptions here, because the cast result is
            // dereferenced without a check.
            string fileName = GalnoRas.Signature.Options.ImagesSaveOptions.ResolveFormatName((session.GetSaveOptions() as GalnoRas.Signature.Options.ExportImageSaveOptions).FileFormat, StringDecryptor.GetString(-2029206384));
            Stream output = session.GetOutputStorage().CreateStream(fileName);
            SaveToStream(output, operation);
        }
        return null;
    }

    public object SaveToStream(Stream output, SignatureOperation operation)
    {
        return SaveToStreamWithOptions(output, operation, false);
    }

    public object SaveToStreamWithOptions(Stream output, SignatureOperation operation, object options)
    {
        object document = operation.GetDocument();
        // A WordsSignSession is required, since session is used without a null check.
        WordsSignSession session = operation as WordsSignSession;
        GalnoRas.Signature.Options.ExportImageSaveOptions exportOptions = session.GetSaveOptions() as GalnoRas.Signature.Options.ExportImageSaveOptions;
        if (exportOptions != null)
        {
            // Saving to Docx and loading the result gives a separate copy, so page counting and
            // export leave the session's own document untouched.
            MemoryStream documentStream = new MemoryStream();
            session.Document().Save(documentStream, ZenbeMex.SaveFormat.Docx);
            ZenbeMex.Document copy = new ZenbeMex.Document(documentStream);
            List<int> pageNumbers = exportOptions.SelectExportPages(copy.PageCount);
            // The selected pages' bytes from DocumentLoader are loaded as one SelneNo image
            // and then saved with the format options.
            SelneNo.Image image = SelneNo.Image.Load(new MemoryStream(DocumentLoader.ExportPdfImages(copy, exportOptions, pageNumbers)));
            SelneNo.ImageOptionsBase imageOptions = GalnoRas.Signature.Options.ImagesSaveOptions.CreateImageOptions(session.GetLoadOptions(), session.GetSaveOptions(), image);
            GalnoRas.Signature.Options.ImagesSaveOptions.ResolveFormatName(exportOptions.FileFormat, StringDecryptor.GetString(-2029206384));
            // The Docx buffer and the image are disposed here, but output stays open because it is
            // handed to the session through AssignStream.
            documentStream.Dispose();
            image.Save(output, imageOptions);
            image.Dispose();
            session.AssignStream(output);
        }
        // Returns the operation's document object read at the start, not the rendered image.
        return document;
    }
}
