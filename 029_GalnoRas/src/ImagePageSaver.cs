/*
 * Renders single pages of a loaded document to JPEG. WritePageStream gets the options for the page
 * and saves the loader's payload into the given stream.
 */
using ZenbeMex;
using ZenbeMex.Saving;
using System.IO;

internal sealed class ImagePageSaver : JpgViewHandlerBase
{
    private ImageSaveOptions saveOptions;
    private readonly WordDocumentLoader loader;

    private WordDocumentLoader GetLoader()
    {
        return loader;
    }

    protected internal override void WritePageStream(int pageNumber, Stream pageStream)
    {
        ImageSaveOptions imageSaveOptions = GetSaveOptions(pageNumber);
        GetLoader().Payload().Save(pageStream, imageSaveOptions);
    }

    private ImageSaveOptions GetSaveOptions(int pageNumber)
    {
        // The options object is built once with the configured quality and reused; only the page
        // set and progress callback change on each call.
        if (saveOptions == null)
        {
            saveOptions = new ImageSaveOptions(SaveFormat.Jpeg);
            saveOptions.JpegQuality = (int)options.Quality;
        }
        // PageSet is zero-based, so page 3 maps to index 2.
        saveOptions.PageSet = new PageSet(pageNumber - 1);
        saveOptions.ProgressCallback = GetLoader().CreateSavingCallback();
        return saveOptions;
    }
}
