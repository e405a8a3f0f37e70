internal sealed class PngPageRenderer4 : PngViewBase
{
    private readonly DicomImageHandler imageHandler;

    private DicomImageHandler GetImageHandler()
    {
        return imageHandler;
    }

    protected internal override void WritePageStream(int streamIndex, System.IO.Stream imageStream)
    {
        // The handler's Payload must be an SelneNo.Image; any other type fails the cast
        // below.
        SelneNo.ImageOptionsBase saveOptions = new SelneNo.ImageOptions.PngOptions();

        ((SelneNo.Image) GetImageHandler().Payload()).Save(imageStream, saveOptions);
    }
}
