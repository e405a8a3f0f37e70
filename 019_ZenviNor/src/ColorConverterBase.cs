/*
 * Picks a pixel converter for a JPEG color mode and forwards pixel regions through it to an inner
 * renderer. Create resolves the effective mode and builds the matching subclass. For CMYK and YCCK
 * it first fills any missing sources in the settings and copies their streams into memory for the
 * converter. FillRegion turns integer pixels into bytes with the subclass's ToPlaneBytes and
 * passes them to innerConverter, while Render hands bytes straight through.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Jpeg;

internal abstract class ColorConverterBase : IRegionFiller, IRenderOptions2, ILongConverter
{
    protected IRenderOptions2 innerConverter;
    protected ColorValue colorSpace;

    protected abstract void ConvertPlanes(byte[] input, byte[] output);

    protected abstract byte[] ToPlaneBytes(int[] input);

    public static ColorConverterBase Create(IRenderOptions2 inner, JpegSettings settings)
    {
        // Example: Rgb mode with a non-null output filter resolves to YCbCr; every other mode,
        // including Rgb without a filter, is used as given.
        JpegCompressionColorMode colorMode = settings.GetColorMode() == JpegCompressionColorMode.Rgb && settings.GetOutputFilter() != null ? JpegCompressionColorMode.YCbCr : settings.GetColorMode();
        ColorConverterBase converter;
        switch (colorMode)
        {
            case JpegCompressionColorMode.Rgb:
                converter = new RgbPixelPacker(inner);
                break;
            case JpegCompressionColorMode.Grayscale:
                converter = new YccToRgbConverter3(inner);
                break;
            case JpegCompressionColorMode.YCbCr:
                converter = new ColorConverter6(inner);
                break;
            case JpegCompressionColorMode.Cmyk:
                // FillProfiles runs first so that sources the caller left empty are filled with
                // embedded ones before their streams are copied to memory.
                FillProfiles(settings);
                Stream primaryStream = settings.GetPrimarySource() != null ? StreamFormatDetector2.CopyToMemory(settings.GetPrimarySource().Stream, true) : null;
                Stream secondaryStream = settings.GetSecondarySource() != null ? StreamFormatDetector2.CopyToMemory(settings.GetSecondarySource().Stream, true) : null;
                converter = new CmykConverter(inner, primaryStream, secondaryStream);
                break;
            case JpegCompressionColorMode.Ycck:
                FillProfiles(settings);
                Stream primaryStream2 = settings.GetPrimarySource() != null ? StreamFormatDetector2.CopyToMemory(settings.GetPrimarySource().Stream, true) : null;
                Stream secondaryStream2 = settings.GetSecondarySource() != null ? StreamFormatDetector2.CopyToMemory(settings.GetSecondarySource().Stream, true) : null;
                converter = new CmykConverter3(inner, primaryStream2, secondaryStream2);
                break;
            default:
                // Modes outside the five handled cases throw instead of returning null.
                throw new ArgumentOutOfRangeException();
        }
        return converter;
    }

    public void FillRegion(Rectangle rectangle, int[] source, Point destPosition, Point srcPosition)
    {
        byte[] buffer = ToPlaneBytes(source);
        innerConverter.Render(rectangle, buffer, destPosition, srcPosition);
    }

    public void Render(Rectangle rectangle, byte[] source, Point destPosition, Point srcPosition)
    {
        innerConverter.Render(rectangle, source, destPosition, srcPosition);
    }

    /// <summary>
    /// Returns the bytes needed for a row of width pixels, counting 3 plus the color space's
    /// component count per pixel; for example, 4 components and a width of 10 give 70. The
    /// multiplication is done in long.
    /// </summary>
    public long __n8d1eceb33eda5d99babace0e(long width)
    {
        return width * (3 + colorSpace.GetComponentCount());
    }

    /// <summary>
    /// Changes the caller's settings in place: a missing primary source gets the second embedded
    /// source and a missing secondary gets the first, so later reads of the same settings see them.
    /// </summary>
    private static void FillProfiles(JpegSettings settings)
    {
        if (settings.GetPrimarySource() == null)
        {
            settings.SetPrimarySource(EmbeddedSourceFactory.CreateSecondEmbeddedSource());
        }
        if (settings.GetSecondarySource() == null)
        {
            settings.SetSecondarySource(EmbeddedSourceFactory.CreateFirstEmbeddedSource());
        }
    }
}
