/*
 * Registers an ImageEncoder with KeyFactory under the Ico format when constructed, always reports
 * Ico as its result, accepts only ImageEncoder images, and returns a new FactoryImpl from each
 * GetSegment call.
 */
using System.Runtime.CompilerServices;

internal sealed class DefaultComponent : IPageProvider, IResultProvider
{
    public DefaultComponent()
    {
        KeyFactory.d(StringTable.d(2013454071), new ImageEncoder(), ImageFormat2.Ico);
    }

    [SpecialName]
    public ImageFormat2 GetResult()
    {
        return ImageFormat2.Ico;
    }

    /// <summary>
    /// The RasterImage2 argument is ignored; only the image's runtime type decides.
    /// </summary>
    public bool Accepts(RasterImage2 e, ImageBase image)
    {
        return image is ImageEncoder;
    }

    public Factory3 GetSegment()
    {
        return new FactoryImpl();
    }
}
