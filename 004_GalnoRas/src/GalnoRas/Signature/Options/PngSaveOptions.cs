using System.Runtime.InteropServices;
using SelneNo.ImageOptions;
using GalnoRas.Signature.Domain;
using PngOptions = SelneNo.ImageOptions.PngOptions;
using PngColorType = GalnoRas.Signature.Options.PngColorType;
using PngFilterType = GalnoRas.Signature.Options.PngFilterType;

namespace GalnoRas.Signature.Options;

/// <summary>
/// Specifies options that describe how to change file format 
/// of the source image to PNG format when saving it to the disk.
/// </summary>
[ComVisible(false)]
public sealed class PngSaveOptions : ImageSaveOptions
{
    private byte bitDepth;
    private PngColorType colorType;
    private int compressionLevel;
    private PngFilterType filterType;
    private bool progressive;
    private ImageSaveFileFormat fileFormat;
    #region Constructors

    /// <summary>
    /// Constructor of PngSaveOptions class.
    /// </summary>
    public PngSaveOptions()
    {
        FileFormat = ImageSaveFileFormat.Png;

        // A fresh Aspose PngOptions supplies the library's own defaults for bit depth, compression
        // level and progressive mode. Color type and filter type use this library's enums, so they
        // are set by name to match the documented defaults.
        PngOptions defaults = new PngOptions();
        BitDepth = defaults.BitDepth;
        ColorType = PngColorType.Truecolor;
        CompressionLevel = defaults.CompressionLevel;
        FilterType = PngFilterType.None;
        Progressive = defaults.Progressive;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets value specifies bit depth of the image to save the image in.
    /// </summary>
    public byte BitDepth
    {
        get => bitDepth;
        set => bitDepth = value;
    }

    /// <summary>
    /// Gets or sets value specifies type of the color <br />.
    /// Default value is Truecolor.
    /// </summary>
    public PngColorType ColorType
    {
        get => colorType;
        set => colorType = value;
    }

    /// <summary>
    /// Gets or sets value specifying algorithm used to compress images before saving.
    /// </summary>
    public int CompressionLevel
    {
        get => compressionLevel;
        set => compressionLevel = value;
    }

    /// <summary>
    /// Gets or sets value specifying filter type used by Adam7 algorithm for filtering
    /// the scanlines of the image before saving.
    /// Default value is None.
    /// </summary>
    public PngFilterType FilterType
    {
        get => filterType;
        set => filterType = value;
    }

    /// <summary>
    /// Gets or sets value specifying whether progressive Adam7 compression mode is needed
    /// (image scanlines will be filttered and compressed separately based on Adam7 algorithm).
    /// </summary>
    public bool Progressive
    {
        get => progressive;
        set => progressive = value;
    }

    #endregion

    #region Internal methods

    internal ImageSaveFileFormat GetFileFormat()
    {
        return fileFormat;
    }

    internal void SetFileFormat(ImageSaveFileFormat value)
    {
        fileFormat = value;
    }

    /// <summary>
    /// Builds a new PngOptions on every call. The result depends only on the five PNG properties of
    /// this object.
    /// </summary>
    internal override SelneNo.ImageOptionsBase BuildImageOptions(SelneNo.ImageOptionsBase defaultOptions, SelneNo.Image image)
    {
        // All five values are copied as they stand, so a bit depth or compression level the color
        // type cannot accept reaches SelneNo unchanged.
        PngOptions pngOptions = new PngOptions();
        pngOptions.BitDepth = BitDepth;
        pngOptions.ColorType = ToSolvoRixolorType(ColorType);
        pngOptions.CompressionLevel = CompressionLevel;
        pngOptions.FilterType = ToAsposeFilterType(FilterType);
        pngOptions.Progressive = Progressive;
        return pngOptions;
    }

    /// <summary>
    /// Maps each member to the Aspose member of the same name. A value outside the five listed
    /// members, such as a cast integer, falls back to Truecolor, the constructor default.
    /// </summary>
    internal SelneNo.FileFormats.Png.PngColorType ToSolvoRixolorType(PngColorType type)
    {
        switch (type)
        {
            case PngColorType.Grayscale:
                return SelneNo.FileFormats.Png.PngColorType.Grayscale;
            case PngColorType.Truecolor:
                return SelneNo.FileFormats.Png.PngColorType.Truecolor;
            case PngColorType.IndexedColor:
                return SelneNo.FileFormats.Png.PngColorType.IndexedColor;
            case PngColorType.GrayscaleWithAlpha:
                return SelneNo.FileFormats.Png.PngColorType.GrayscaleWithAlpha;
            case PngColorType.TruecolorWithAlpha:
                return SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha;
        }

        return SelneNo.FileFormats.Png.PngColorType.Truecolor;
    }

    /// <summary>
    /// Maps each member to the Aspose member of the same name. A value outside the six listed
    /// members falls back to None, the constructor default.
    /// </summary>
    internal SelneNo.FileFormats.Png.PngFilterType ToAsposeFilterType(PngFilterType type)
    {
        switch (type)
        {
            case PngFilterType.None:
                return SelneNo.FileFormats.Png.PngFilterType.None;
            case PngFilterType.Sub:
                return SelneNo.FileFormats.Png.PngFilterType.Sub;
            case PngFilterType.Up:
                return SelneNo.FileFormats.Png.PngFilterType.Up;
            case PngFilterType.Avg:
                return SelneNo.FileFormats.Png.PngFilterType.Avg;
            case PngFilterType.Paeth:
                return SelneNo.FileFormats.Png.PngFilterType.Paeth;
            case PngFilterType.Adaptive:
                return SelneNo.FileFormats.Png.PngFilterType.Adaptive;
        }

        return SelneNo.FileFormats.Png.PngFilterType.None;
    }

    #endregion
}
