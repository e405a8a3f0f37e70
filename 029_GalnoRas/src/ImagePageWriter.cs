/*
 * Saves one page of the loader's payload to a stream as PNG, reusing a single lazily created
 * ImageSaveOptions whose page set is reset on each call.
 */
using System.IO;
using ZenbeMex.Saving;

/// <summary>
/// Page collection helper for Words based pages support.
/// </summary>
internal sealed class ImagePageWriter : PngViewBase {

    private ImageSaveOptions _saveOptions; 

    private readonly EmailDocumentLoader _loader;

    private EmailDocumentLoader GetLoader() {
        return _loader;
    }

    protected internal override void WritePageStream(int index, Stream stream) {
        ImageSaveOptions opts = GetSaveOptions(index);
        GetLoader().Payload().Save(stream, opts);
    }

    private ImageSaveOptions GetSaveOptions(int pageNo) {
        if (_saveOptions is null) {
            _saveOptions = new ImageSaveOptions(ZenbeMex.SaveFormat.Png);
        }

        // Page numbers arrive 1-based while PageSet is 0-based: page 3 selects index 2.
        _saveOptions.PageSet = new PageSet(pageNo - 1);
        return _saveOptions;
    }

}
