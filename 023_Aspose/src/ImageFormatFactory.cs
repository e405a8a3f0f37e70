/// <summary>
/// Reports the Ico format, accepts only BitmapSource images, and returns a new ImageChunkFactory
/// for every reader request.
/// </summary>
internal sealed class ImageFormatFactory : ColorModelBase, IImageFormat {
    public ImageFormatFactory() {
    }
    public ImageFormat2 Kind() {
        return ImageFormat2.Ico;
    }
    public bool Accepts(IImageData image) {
        return image is BitmapSource;
    }
    public ChunkFactory2 CreateReader() {
        return new ImageChunkFactory();
    }
}
