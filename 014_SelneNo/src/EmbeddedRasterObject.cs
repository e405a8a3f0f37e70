/// <summary>
/// Emits a raster image as a stream object whose pixel data comes either from a byte array given at
/// construction or from an ImageSource that saves its data into the stream during Write. Write
/// fills the body before handing off to base.Write. SerializeHeader adds six entries, among them
/// the width, the height and a fixed 8. CreateFilter returns a predictor filter in Standard or
/// Optimized algorithm mode and the base filter in any other mode.
/// </summary>
internal sealed class EmbeddedRasterObject : EncodedStreamWriter
{
    private ImageSource _imageLoader;
    private readonly byte[] _decodedImage;
    private readonly int _width;
    private readonly int _height;

    internal EmbeddedRasterObject(RenderContext2 decodeParams, byte[] imageSource, int width, int height) : base(decodeParams)
    {
        this._decodedImage = imageSource;
        this._width = width;
        this._height = height;
    }

    internal EmbeddedRasterObject(RenderContext2 decodeParams, ImageSource loader) : base(decodeParams)
    {
        this._imageLoader = loader;
        this._width = loader.InvoqueGetWidth();
        this._height = loader.InvoqueGetHeight();
    }

    public override void Write(IndexWriter target)
    {
        // With no loader, the bytes passed to the first constructor are written whole; otherwise
        // the loader saves its data through a writer over GetStream().
        if (_imageLoader == null)
        {
            WriteBytes(_decodedImage, 0, _decodedImage.Length);
        }
        else
        {
            var streamOutput = new StreamRegionWriter(GetStream());
            _imageLoader.InvoqueSaveImageData(streamOutput);
        }

        // Runs after the body is filled, so the base write sees the complete data.
        base.Write(target);
    }

    internal override void SerializeHeader(IndexWriter pdfStream)
    {
        pdfStream.AddEntry(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312835671));
        pdfStream.AddEntry(StringDecoder.DecodeString(312833024), StringDecoder.DecodeString(312803478));
        pdfStream.AddEntry(StringDecoder.DecodeString(312803499), _width);
        pdfStream.AddEntry(StringDecoder.DecodeString(312803516), _height);
        pdfStream.AddEntry(StringDecoder.DecodeString(312803394), StringDecoder.DecodeString(312806664));
        pdfStream.AddEntry(StringDecoder.DecodeString(312835970), 8);
    }

    internal override StreamFilter2 CreateFilter()
    {
        AlgorithmMode algorithmMode = InfoProvider.GetInstance().GetAlgorithmMode();
        if ((algorithmMode == AlgorithmMode.Standard) || (algorithmMode == AlgorithmMode.Optimized))
        {
            var outputStream = new PredictorStreamOptions();
            // Predictor columns follow the image width: a width of 640 gives 640 columns of one
            // 8-bit component each.
            outputStream.SetColumns(_width);
            outputStream.SetBitsPerComponent(8);
            outputStream.SetColors(1);
            outputStream.SetOptimum(true);

            return outputStream;
        }

        return base.CreateFilter();
    }
}
