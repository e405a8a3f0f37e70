/// <summary>
/// Renders one page of the document held by the loader as a PNG into the given stream, reusing one
/// save-options object across calls.
/// </summary>
internal sealed class WordsPageImageWriter : PngViewBase {
    private ZenbeMex.Saving.ImageSaveOptions saveOptions;
    private readonly WordDocumentLoader loader;
    private WordDocumentLoader GetLoader() {
        return loader;
    }
    protected internal override void WritePageStream(int pageNumber, System.IO.Stream stream) {
        ZenbeMex.Saving.ImageSaveOptions imageOptions = GetSaveOptions(pageNumber);
        GetLoader().Payload().Save(stream, imageOptions);
    }
    private ZenbeMex.Saving.ImageSaveOptions GetSaveOptions(int pageNumber) {
        if (saveOptions == null) {
            saveOptions = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Png);
        }
        // Subtracting one means page 1 becomes PageSet index 0. The progress callback is replaced
        // with a new one on every call.
        saveOptions.PageSet = new ZenbeMex.Saving.PageSet(pageNumber - 1);
        saveOptions.ProgressCallback = GetLoader().CreateSavingCallback();
        return saveOptions;
    }
}
