/*
 * Connects JPEG pixel decoding to a wrapped raw-data loader: Create picks a concrete converter
 * from the options' color mode, the ARGB Process overload turns pixels into bytes through the
 * subclass's ConvertArgb before forwarding them, and the byte overloads forward buffers unchanged.
 * The protected constructor leaves rawLoader and pixelFormat unset, so subclasses must assign them
 * before Process or ToOffset runs.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.ImageOptions;
internal abstract class JpegPixelLoader : IPartialArgb32PixelLoader, IPartialRawDataLoader, IOffsetConverter
{
    protected IPartialRawDataLoader rawLoader;

    protected PixelDataFormat pixelFormat;

    protected JpegPixelLoader()
    {
    }

    protected abstract void ConvertBytes(byte[] source, byte[] destination);

    protected abstract byte[] ConvertArgb(int[] pixels);

    public static JpegPixelLoader Create(IPartialRawDataLoader loader, JpegOptions options)
    {
        // An RGB color type with a JFIF marker present is decoded as YCbCr; every other case uses
        // ColorType as given, so Rgb with a null Jfif still yields RgbConverter.
        JpegCompressionColorMode colorMode = ((options.ColorType != JpegCompressionColorMode.Rgb) || (options.Jfif == null)) ? options.ColorType : JpegCompressionColorMode.YCbCr;
        switch (colorMode)
        {
            case JpegCompressionColorMode.Rgb:
                return new RgbConverter(loader);
            case JpegCompressionColorMode.Grayscale:
                return new GrayscaleConverter(loader);
            case JpegCompressionColorMode.YCbCr:
                return new YCbCrConverter(loader);
            case JpegCompressionColorMode.Cmyk:
                {
                    // Missing profiles are written into the options object itself, so the caller's
                    // options keep the defaults afterwards; the converter gets buffered streams
                    // made from them.
                    EnsureColorProfiles(options);
                    Stream rgbColorProfile = (options.RgbColorProfile != null) ? StreamHelper.BufferStreamCore(options.RgbColorProfile.Stream, true) : null;
                    Stream cmykColorProfile = (options.CmykColorProfile != null) ? StreamHelper.BufferStreamCore(options.CmykColorProfile.Stream, true) : null;
                    return new CmykConverter(loader, rgbColorProfile, cmykColorProfile);
                }
            case JpegCompressionColorMode.Ycck:
                {
                    EnsureColorProfiles(options);
                    Stream rgbColorProfile2 = (options.RgbColorProfile != null) ? StreamHelper.BufferStreamCore(options.RgbColorProfile.Stream, true) : null;
                    Stream cmykColorProfile2 = (options.CmykColorProfile != null) ? StreamHelper.BufferStreamCore(options.CmykColorProfile.Stream, true) : null;
                    return new YcckConverter(loader, rgbColorProfile2, cmykColorProfile2);
                }
            default:
                // Any color mode without a converter here is rejected.
                throw new ArgumentOutOfRangeException();
        }
    }

    public void Process(Rectangle patchDimensions, int[] argb32Pixels, Point dataOriginPoint, Point patchOriginPoint)
    {
        byte[] buffer = ConvertArgb(argb32Pixels);
        rawLoader.Process(patchDimensions, buffer, dataOriginPoint, patchOriginPoint);
    }

    public void Process(Rectangle patchDimensions, byte[] buffer, Point dataOriginPoint, Point patchOriginPoint)
    {
        rawLoader.Process(patchDimensions, buffer, dataOriginPoint, patchOriginPoint);
    }

    public void Process(Rectangle patchDimensions, byte[] buffer, Point dataOriginPoint, Point patchOriginPoint, LoadOptions loadOptions)
    {
        rawLoader.Process(patchDimensions, buffer, dataOriginPoint, patchOriginPoint, loadOptions);
    }

    public long ToOffset(long neededBytes)
    {
        // Scales the count by three plus the channel count: with 4 channels, 10 becomes 70.
        return neededBytes * (3 + pixelFormat.ChannelsCount);
    }

    private static void EnsureColorProfiles(JpegOptions options)
    {
        // Only absent profiles are replaced; a profile the caller supplied is kept.
        if (options.RgbColorProfile == null)
        {
            options.RgbColorProfile = EmbeddedResourceSources.CreateAltStreamSource();
        }
        if (options.CmykColorProfile == null)
        {
            options.CmykColorProfile = EmbeddedResourceSources.CreateStreamSource();
        }
    }
}
