/*
 * Reports PNG as its format, accepts a stream when PngImporter finds the PNG signature, and
 * returns a new PngImporter.
 */
using ZenviNor;

internal sealed class PngFormatHandler : IStreamLoader2, IDataProvider
{
    public ImageFormat5 __ncde017aced82d2518ce1bf7a()
    {
        return ImageFormat5.Png;
    }

    public bool TryLoad(StreamContainer stream, EntityAppearance appearance)
    {
        return PngImporter.HasPngSignature(stream);
    }

    public IShapeReader GetLoadResult()
    {
        return new PngImporter();
    }
}
