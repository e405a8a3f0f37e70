/*
 * Base for PSD channel decoding that pairs a compression codec with a CodecKey built from color
 * mode, codec method and bit depth, returned by GetStyle. Decode runs the codec with a palette
 * mapper that each subclass builds, then calls tov() on the resulting loader before handing it
 * back.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;
using System;
using System.Runtime.CompilerServices;

internal abstract class PsdColorModelBase : IDecoderSource, IStyleSource
{
    private readonly CodecKey codecKey;
    private readonly ICompressionCodec codec;

    protected PsdColorModelBase(ColorModes colorMode, int bitDepth, ICompressionCodec codec)
    {
        this.codecKey = new CodecKey(colorMode, codec.GetMethod(), bitDepth);
        this.codec = codec;
    }

    public ChannelLoader Decode(StreamContainer stream, long position, PsdHeader header, IColorPalette palette)
    {
        ChannelLoader loader = this.codec.Decode(stream, position, header, this.BuildPaletteMapper(palette));
        try
        {
            loader.tov();
            return loader;
        }
        catch
        {
            // If tov() throws, the loader is disposed before rethrowing, so the caller never
            // receives it.
            IDisposable disposable = loader;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            throw;
        }
    }

    protected abstract ColorPalette2 BuildPaletteMapper(IColorPalette palette);

    [SpecialName]
    public CodecKey GetStyle()
    {
        return this.codecKey;
    }
}
