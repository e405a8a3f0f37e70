/*
 * Chooses and configures an image writer object for a target format from encoder parameters, a
 * color type, a resolution pair and a palette. CreateImage switches on the format and reads
 * quality or compression settings through FindParameter, which searches the parameter list by
 * GUID. It then stamps every created object with the resolution before returning it.
 * HasDefaultFormat uses the same lookup to test the save-flag parameter. The class keeps no
 * per-call state; its GUIDs and flag value are fixed when the type loads.
 */
using System;

/// <summary>
/// Helper methods for converter classes.
/// </summary>
internal static class ImageCodecFactory
{
    /// <summary>
    /// Guid of the quality encoder parameter.
    /// </summary>
    private static readonly System.Guid QualityGuid = new System.Guid(492561589, -1462, 17709, 156, 221, 93, 179, 81, 5, 231, 235);

    /// <summary>
    /// Guid of the compression encoder parameter.
    /// </summary>
    private static readonly System.Guid CompressionGuid = new System.Guid(-526552163, -13100, 17646, 142, 186, 63, 191, 139, 228, 252, 88);

    /// <summary>
    /// Guid of the save flag encoder parameter.
    /// </summary>
    private static readonly System.Guid SaveFlagGuid = new System.Guid(690120444, -21440, 18367, 140, 252, 168, 91, 137, 166, 85, 222);

    /// <summary>
    /// Save flag value that requests a multi-frame image.
    /// </summary>
    private static int multiFrameValue = 18;

    /// <summary>
    /// Makes a new image writer instance depending on the specified image format.
    /// </summary>
    /// <param name="format">Image format.</param>
    /// <param name="encoderParams">Encoder parameters.</param>
    /// <param name="colorType">Color type of the encoded image.</param>
    /// <param name="resH">Horizontal image resolution.</param>
    /// <param name="resV">Vertical image resolution.</param>
    /// <param name="palette">Image color palette.</param>
    public static IImageData CreateImage(ColorSpaceKind format, pU2 encoderParams, TU2 colorType, double resH, double resV, ColorTable palette)
    {
        // image stays null for any format not handled below, which leads to the exception at the
        // end of the method.
        IImageData image = null;
        SupportedInput mg;
        VG gg;
        qL ql;
        switch (format)
        {
            case ColorSpaceKind.Bmp:
            {
                gg = new VG();
                // Indexed1 and Indexed8 pass 1 or 8 to d and also attach the palette; RgbAlpha and
                // Grey pass 24, and every other color type passes 32.
                if (colorType == TU2.Indexed1)
                {
                    gg.d(1);
                    gg.IGiFd(palette);
                }
                else if (colorType == TU2.Indexed8)
                {
                    gg.d(8);
                    gg.IGiFd(palette);
                }
                else if (colorType == TU2.RgbAlpha || colorType == TU2.Grey)
                {
                    gg.d(24);
                }
                else
                {
                    gg.d(32);
                }
                gg.d(IF.Rgb);
                image = gg;
                break;
            }
            case ColorSpaceKind.Jpeg:
            {
                JpegCodec pg;
                // The quality parameter is optional; without it pg keeps what its constructor set,
                // and only the first matching entry is used.
                jU2 jU = ImageCodecFactory.FindParameter(ImageCodecFactory.QualityGuid, encoderParams);
                pg = new JpegCodec();
                if (jU != null)
                {
                    pg.v(jU.lxf());
                }
                if (colorType == TU2.RgbAlpha)
                {
                    pg.d(ResolutionMode.Cmyk);
                }
                image = pg;
                break;
            }
            case ColorSpaceKind.Png:
            {
                // The compression parameter is looked up before the color settings but applied
                // after them, so its value is the last one passed to d.
                jU2 jU1 = ImageCodecFactory.FindParameter(ImageCodecFactory.CompressionGuid, encoderParams);
                mg = new SupportedInput();
                if (colorType == TU2.Indexed1)
                {
                    mg.d((byte)1);
                    mg.d(ColorType.IndexedColor);
                    mg.IGiFd(palette);
                }
                else if (colorType == TU2.Indexed8)
                {
                    mg.d((byte)8);
                    mg.d(ColorType.IndexedColor);
                    mg.IGiFd(palette);
                }
                else
                {
                    // Non-indexed types: RgbAlpha and Grey map to TrueColor, every other type to
                    // TrueColorAlpha, and no palette is attached.
                    mg.d((colorType == TU2.RgbAlpha || colorType == TU2.Grey) ? ColorType.TrueColor : ColorType.TrueColorAlpha);
                }
                if (jU1 != null)
                {
                    mg.d(jU1.lxf());
                }
                image = mg;
                break;
            }
            case ColorSpaceKind.Gif:
            {
                image = new FrameInfo();
                break;
            }
            case ColorSpaceKind.Tiff:
            {
                // The color type picks a default: Indexed1 gives Mono, Indexed8, Grey and
                // RgbIndexed give Gray, and anything else gives Rgb.
                switch (colorType)
                {
                    case TU2.Indexed1:
                    {
                        ql = qL.Mono;
                        break;
                    }
                    case TU2.Indexed8:
                    case TU2.Grey:
                    case TU2.RgbIndexed:
                    {
                        ql = qL.Gray;
                        break;
                    }
                    default:
                    {
                        ql = qL.Rgb;
                        break;
                    }
                }
                jU2 jU2 = ImageCodecFactory.FindParameter(ImageCodecFactory.CompressionGuid, encoderParams);
                if (jU2 != null)
                {
                    // A compression value of 3 or 4 overrides the color-based choice, so a Grey
                    // image with compression 4 ends as CcittGroup4; any other value leaves ql as
                    // chosen above.
                    switch (jU2.lxf())
                    {
                        case 3:
                        {
                            ql = qL.CcittGroup3;
                            break;
                        }
                        case 4:
                        {
                            ql = qL.CcittGroup4;
                            break;
                        }
                    }
                }
                image = new CompressionOptions(ql);
                break;
            }
            case ColorSpaceKind.Icon:
            {
                image = new BitmapSource();
                break;
            }
        }
        // Gif and Icon get a fresh object with no further settings; every created object receives
        // the resolution pair before it is returned.
        if (image != null)
        {
            image.IGiFd(new DpiPair(resH, resV));
            return image;
        }
        throw new System.ArgumentException(ResourceCache.Lookup(596801683));
    }

    /// <summary>
    /// Determines whether the encoder parameters request a multi-frame image.
    /// </summary>
    /// <param name="encoderParams">Encoder parameters.</param>
    public static bool HasDefaultFormat(pU2 encoderParams)
    {
        // Returns false both when the parameter is absent and when its value differs from
        // multiFrameValue.
        jU2 jU = ImageCodecFactory.FindParameter(ImageCodecFactory.SaveFlagGuid, encoderParams);
        return jU != null && jU.lxf() == ImageCodecFactory.multiFrameValue;
    }

    /// <summary>
    /// Finds encoder parameters in the collection by GUID.
    /// </summary>
    /// <param name="guid">Encoder parameter guid to find.</param>
    /// <param name="encoderParams">Encoder parameters collection.</param>
    /// <returns>Encoder parameters.</returns>
    private static jU2 FindParameter(System.Guid guid, pU2 encoderParams)
    {
        // The null-conditional chain returns null when the collection or its list is null;
        // otherwise Find yields the first non-null entry whose d() equals guid, or null if none
        // does.
        return encoderParams?.d()?.Find(new System.Predicate<jU2>(parameter => parameter != null && parameter.d() == guid));
    }
}
