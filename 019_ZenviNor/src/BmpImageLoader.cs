using ZenviNor;

internal sealed class BmpImageLoader : IStreamLoader2, IDataProvider
{
    public ImageFormat5 GetImageFormat()
    {
        return ImageFormat5.Bmp;
    }

    public bool TryLoad(StreamContainer stream, EntityAppearance appearance)
    {
        return BmpImageHeader.IsBmp(stream);
    }

    public IShapeReader GetLoadResult()
    {
        return new BitmapLoader();
    }
}
