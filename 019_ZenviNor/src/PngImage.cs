/*
 * Presents a raster image as a PNG whose settings live in a single PngSaveSettings object,
 * pngInfo. Every constructor ends in a Next overload that assigns those settings, either taken
 * from a PngRasterLoader source, taken from an indexed PNG behind an ImageProxy, or built fresh
 * from width, height and color type. Most overridden properties read or write one field of those
 * settings, with the width kept in its Gamma slot and the height in its PixelWidth slot. Palette
 * changes are mirrored into the settings. Saving first stamps the metadata through
 * EnsureCacheEntry, then builds PngOptions from the settings and passes them, with the metadata,
 * to PngWriter.Save.
 */
using System;
using System.IO;

internal sealed partial class PngImage : CachedImage3, IActivatable
{
    #region Constructor
    public PngImage(string filePath, ZenviNor.FileFormats.Png.PngColorType alignedColorType)
    {
        if (filePath == null)
        {
            throw new ArgumentNullException("fileName");
        }

        var imageProxy = new ImageProxy(filePath);
        var loadedImage = imageProxy.GetImage();

        // An indexed PNG behind the proxy stays indexed whatever alignedColorType asks for, so
        // Next takes that image's settings and palette; any other image gets alignedColorType. In
        // every branch the wrapped image's GetDpiX and GetDpiY are passed as width and height.
        if (loadedImage is PngImage)
        {
            if (((PngImage)loadedImage).GetPngInfo().GetColorType() == ZenviNor.FileFormats.Png.PngColorType.IndexedColor)
            {
                Next(imageProxy, imageProxy.GetImage().GetDpiX(), imageProxy.GetImage().GetDpiY(), ZenviNor.FileFormats.Png.PngColorType.IndexedColor);
            }
            else
            {
                Next(imageProxy, imageProxy.GetImage().GetDpiX(), imageProxy.GetImage().GetDpiY(), alignedColorType);
            }
        }
        else
        {
            Next(imageProxy, imageProxy.GetImage().GetDpiX(), imageProxy.GetImage().GetDpiY(), alignedColorType);
        }
    }

    public PngImage(RasterCanvas canvas, ZenviNor.FileFormats.Png.PngColorType alignedColorType)
    {
        var imageProxy = new ImageProxy(canvas);
        Next(imageProxy, canvas.GetDpiX(), canvas.GetDpiY(), alignedColorType);
    }

    /// <summary>
    /// A stream always asks for Truecolor, so the indexed-settings reuse in Next is never taken on
    /// this path.
    /// </summary>
    public PngImage(Stream stream)
    {
        var sourceImage = new ImageProxy(stream);
        Next(sourceImage, sourceImage.GetImage().GetDpiX(), sourceImage.GetImage().GetDpiY(), ZenviNor.FileFormats.Png.PngColorType.Truecolor);
    }

    public PngImage(int width, int height, ZenviNor.FileFormats.Png.PngColorType colorType)
    {
        Next(width, height, colorType);
    }

    /// <summary>
    /// Builds settings from the options, then stores width in the Gamma slot and height in the
    /// PixelWidth slot, the same slots that GetDpiX and GetDpiY read back.
    /// </summary>
    public PngImage(PngOptions options, int width, int height)
    {
        Next(new PngSaveSettings(options));
        GetPngInfo().SetGamma((uint)width);
        GetPngInfo().SetPixelWidth((uint)height);
        Next(GetPngInfo());
    }

    /// <summary>
    /// Used by Create; it takes the given settings as they are, without the size checks that
    /// Next(int, int, ...) performs.
    /// </summary>
    private PngImage(PngSaveSettings handler, IBoundsHandler sourceImage)
    {
        SetDataSource(sourceImage);
        Next(handler);
    }
    #endregion

    /// <summary>
    /// Bits per pixel equal the bit depth times the samples per pixel, so 8-bit TruecolorWithAlpha
    /// gives 32; Grayscale, IndexedColor and any other type use the bit depth alone.
    /// </summary>
    public override int Depth()
    {
        switch (pngInfo.GetColorType())
        {
            case ZenviNor.FileFormats.Png.PngColorType.Grayscale:
            default:
                return GetPngInfo().GetBitDepth();
            case ZenviNor.FileFormats.Png.PngColorType.Truecolor:
                return GetPngInfo().GetBitDepth() * 3;
            case ZenviNor.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
                return GetPngInfo().GetBitDepth() * 2;
            case ZenviNor.FileFormats.Png.PngColorType.TruecolorWithAlpha:
                return GetPngInfo().GetBitDepth() * 4;
        }
    }

    /// <summary>
    /// The height is stored in the settings' PixelWidth slot by Next and NotifyResized, so this
    /// returns the image height.
    /// </summary>
    public override int GetDpiY()
    {
        uint tempBitDepth = GetPngInfo().GetPixelWidth();
        return (int)tempBitDepth;
    }

    /// <summary>
    /// The stored resolution is used only while the physical-dimensions flag is on, and both
    /// resolution setters turn that flag on; otherwise the base value applies.
    /// </summary>
    public override double GetHorizontalResolution()
    {
        if (GetPngInfo().GetHasPhysicalDimensions())
        {
            double tempResized_hResolution = GetPngInfo().GetHorizontalResolution();
            return tempResized_hResolution;
        }
        double tempHRes = base.GetHorizontalResolution();
        return tempHRes;
    }

    public override void SetHorizontalResolution(double value)
    {
        GetPngInfo().SetHorizontalResolution(value);
        GetPngInfo().SetHasPhysicalDimensions(true);
    }

    /// <summary>
    /// Maps each known color type to its default color value; any other type throws
    /// ArgumentOutOfRangeException instead of falling back.
    /// </summary>
    public override ColorValue GetDefaultOptions()
    {
        switch (GetPngInfo().GetColorType())
        {
            case ZenviNor.FileFormats.Png.PngColorType.Grayscale:
                return ColorValue.GetGray1();
            case ZenviNor.FileFormats.Png.PngColorType.Truecolor:
                return ColorValue.GetRgbDefault();
            case ZenviNor.FileFormats.Png.PngColorType.IndexedColor:
                return ColorValue.GetPixel0();
            case ZenviNor.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
                return ColorValue.GetGray2();
            case ZenviNor.FileFormats.Png.PngColorType.TruecolorWithAlpha:
                return ColorValue.GetRgbaDefault();
            default:
                 throw new ArgumentOutOfRangeException();
        }
    }

    public override double GetVerticalResolution()
    {
        if (!GetPngInfo().GetHasPhysicalDimensions())
        {
            double vRes = base.GetVerticalResolution();
            return vRes;
        }
        double vResolutionResized = GetPngInfo().GetVerticalResolution();
        return vResolutionResized;
    }

    public override void SetVerticalResolution(double value)
    {
        GetPngInfo().SetVerticalResolution(value);
        GetPngInfo().SetHasPhysicalDimensions(true);
    }

    /// <summary>
    /// The width lives in the settings' Gamma slot, written by the constructors and by
    /// NotifyResized.
    /// </summary>
    public override int GetDpiX()
    {
        uint tempWidth = GetPngInfo().GetGamma();
        return (int)tempWidth;
    }

    /// <summary>
    /// The background-color flag is kept in the settings' UseAdaptiveFilter field.
    /// </summary>
    public override bool HasBackgroundColor()
    {
        var defaultAnimationLoop = pngInfo.GetUseAdaptiveFilter();
        return defaultAnimationLoop;
    }

    public override void SetHasBackgroundColor(bool value)
    {
        pngInfo.SetUseAdaptiveFilter(value);
    }

    /// <summary>
    /// Returns true for both alpha color types, and for indexed color only when a palette exists
    /// and PaletteFactory3 finds transparency in it; a null palette gives false.
    /// </summary>
    public override bool IsMultiPage2()
    {
        if (pngInfo.GetColorType() == ZenviNor.FileFormats.Png.PngColorType.TruecolorWithAlpha || pngInfo.GetColorType() == ZenviNor.FileFormats.Png.PngColorType.GrayscaleWithAlpha ||
            (pngInfo.GetColorType() == ZenviNor.FileFormats.Png.PngColorType.IndexedColor && pngInfo.GetPalette() != null && PaletteFactory3.HasTransparency(pngInfo.GetPalette())))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// GetBackgroundColor2 reads the settings' BackgroundColor, while GetBackgroundColor below
    /// reads TransparentColor.
    /// </summary>
    public override ZenviNor.Color GetBackgroundColor2()
    {
        var tempTransparentColor = pngInfo.GetBackgroundColor();
        return tempTransparentColor;
    }

    public override void SetBackgroundColor2(ZenviNor.Color value)
    {
        pngInfo.SetBackgroundColor(value);
    }

    /// <summary>
    /// IsMultiPage and SetModified both use the settings' Interlaced field.
    /// </summary>
    public override bool IsMultiPage()
    {
        var backgroundColorDefined = pngInfo.GetInterlaced();
        return backgroundColorDefined;
    }

    public override void SetModified(bool value)
    {
        pngInfo.SetInterlaced(value);
    }

    public override ZenviNor.Color GetBackgroundColor()
    {
        var pngBackgroundColor = pngInfo.GetTransparentColor();
        return pngBackgroundColor;
    }

    public override void SetBackgroundColor(ZenviNor.Color value)
    {
        pngInfo.SetTransparentColor(value);
    }

    /// <summary>
    /// True only when SRgbFlag is exactly 1; IsActive and the interlace option built for saving use
    /// the same test.
    /// </summary>
    public bool IsIndexedPalette()
    {
        bool defaultInterlacing = pngInfo.GetSRgbFlag() == 1;
        return defaultInterlacing;
    }

    public bool IsActive()
    {
        bool active = IsIndexedPalette();
        return active;
    }

    public override ImageFormat5 GetFileFormat()
    {
        return ImageFormat5.Png;
    }

    internal override ReportDocument GetImageBlock()
    {
        var xmpData = pngInfo.GetDeflateOptions();
        return xmpData;
    }

    internal override void SetImageBlock(ReportDocument value)
    {
        pngInfo.SetDeflateOptions(value);
    }

    /// <summary>
    /// The two smoothing-mode operations always require an exclusive lock; every other kind follows
    /// the base rule.
    /// </summary>
    protected override bool RequiresExclusiveLock(CadRasterImage2.OperationKind index)
    {
        if (index == CadRasterImage2.OperationKind.SmoothingModeHighQuality || index == CadRasterImage2.OperationKind.SmoothingModeAntiAlias)
        {
            return true;
        }

        return base.RequiresExclusiveLock(index);
    }

    internal PngSaveSettings GetPngInfo()
    {
        return pngInfo;
    }

    /// <summary>
    /// pngInfo is assigned before SetPalette runs, so anything that reads pngInfo during that call
    /// already sees the new settings.
    /// </summary>
    internal void SetPngInfo(PngSaveSettings value)
    {
        pngInfo = value;
        SetPalette(pngInfo.GetPalette());
    }

    /// <summary>
    /// Falls back to the settings' palette only when the base has none and settings exist; a base
    /// palette always takes precedence.
    /// </summary>
    internal override ZenviNor.IColorPalette GetPalette2()
    {
        ZenviNor.IColorPalette defaultColorPalette = base.GetPalette2();
        if (defaultColorPalette == null)
        {
            if (GetPngInfo() != null)
            {
                return GetPngInfo().GetPalette();
            }
        }
        return defaultColorPalette;
    }

    /// <summary>
    /// When the base rejects the palette, the result is true only if the settings already hold a
    /// palette, which value then replaces; with no settings palette nothing is stored and false is
    /// returned.
    /// </summary>
    internal override bool ApplyPalette(ZenviNor.IColorPalette value)
    {
        var colorPaletteChanged = base.ApplyPalette(value);
        if (!colorPaletteChanged)
        {
            colorPaletteChanged = GetPngInfo().GetPalette() != null;
            if (colorPaletteChanged)
            {
                GetPngInfo().SetPalette(value);
            }
        }

        return colorPaletteChanged;
    }

    public override DateTime GetLastWriteTime(bool defaultLastWriteTime)
    {
        // Metadata holds a timestamp written by EnsureCacheEntry in its own format; any other value
        // that is not a date makes DateTime.Parse throw.
        if (!defaultLastWriteTime && !string.IsNullOrEmpty(GetPngInfo().GetMetadata()))
        {
            return PngWriter.ParseTimestamp(GetPngInfo().GetMetadata());
        }
        return base.GetLastWriteTime(defaultLastWriteTime);
    }

    /// <summary>
    /// The settings are updated first, so their palette already matches newPalette when the base
    /// handler runs.
    /// </summary>
    protected override void OnPaletteChanged(ZenviNor.IColorPalette oldPalette, ZenviNor.IColorPalette newPalette)
    {
        pngInfo.SetPalette(newPalette);
        base.OnPaletteChanged(oldPalette, newPalette);
    }

    /// <summary>
    /// Ignores paramArray and returns new default PngOptions.
    /// </summary>
    public override ImageBase CreateDataSource(object[] paramArray)
    {
        var options = new PngOptions();
        return options;
    }

    /// <summary>
    /// Copies bit depth, color type, XMP data, compression level and the SRgbFlag-based interlace
    /// setting into new options; resolution is copied only when the physical-dimensions flag is on,
    /// and the palette only for indexed color.
    /// </summary>
    public override ImageBase CreateDefaultSource()
    {
        PngSaveSettings pngOptions = GetPngInfo();
        PngOptions cloneItemImplementation = new PngOptions();
        cloneItemImplementation.SetBitDepth(pngOptions.GetBitDepth());
        cloneItemImplementation.SetColorType(pngOptions.GetColorType());
        cloneItemImplementation.SetXmpPacket(new ZenviNor.XmpPacketWrapper(pngOptions.GetDeflateOptions()));
        cloneItemImplementation.SetInterlaced(pngOptions.GetSRgbFlag() == 1);
        cloneItemImplementation.SetCompressionLevel(pngOptions.GetCompressionLevel());

        if (pngOptions.GetHasPhysicalDimensions()) // Is dpi set
        {
            cloneItemImplementation.SetResolutionSetting(new ZenviNor.ResolutionSetting(pngOptions.GetHorizontalResolution(), pngOptions.GetVerticalResolution()));
        }

        if (cloneItemImplementation.GetColorType() == ZenviNor.FileFormats.Png.PngColorType.IndexedColor)
        {
            cloneItemImplementation.SetColorPalette(pngOptions.GetPalette());
        }
        return cloneItemImplementation;
    }

    protected override void EnsureCacheEntry()
    {
        string tempDefaultDateTimeFormat;
        // When caching is on and the metadata is empty, it is filled with the current UTC time in
        // the yyyy:MM:dd HH:mm:ss pattern. An existing value is kept, so the first stamp persists.
        // Any exception is swallowed, so base.EnsureCacheEntry still runs.
        if (IsCacheEnabled())
        {
            try
            {
                tempDefaultDateTimeFormat = @"yyyy:MM:dd HH:mm:ss";
                DateTime tempDefaultLastWriteTime = DateTime.UtcNow;
                string tempSetValue = string.IsNullOrEmpty(GetPngInfo().GetMetadata()) ? tempDefaultLastWriteTime.ToString(tempDefaultDateTimeFormat) : GetPngInfo().GetMetadata();
                GetPngInfo().SetMetadata(tempSetValue);
            }
            catch (System.Exception) { }
        }

        base.EnsureCacheEntry();
    }

    internal static PngImage Create(PngSaveSettings options, IBoundsHandler sourceImage)
    {
        PngImage tempImage = new PngImage(options, sourceImage);
        return tempImage;
    }

    protected override void SaveData(Stream stream)
    {
        // Stamping first means the metadata passed to PngWriter.Save holds a timestamp whenever
        // caching is enabled.
        EnsureCacheEntry();

        PngOptions options = new PngOptions();
        options.SetColorType(GetPngInfo().GetColorType());
        options.SetXmpPacket(new ZenviNor.XmpPacketWrapper(GetPngInfo().GetDeflateOptions()));
        options.SetCompressionLevel(GetPngInfo().GetCompressionLevel());

        if (GetPngInfo().GetHasPhysicalDimensions()) // Is dpi set
        {
            options.SetResolutionSetting(new ZenviNor.ResolutionSetting(GetPngInfo().GetHorizontalResolution(), GetPngInfo().GetVerticalResolution()));
        }

        options.SetInterlaced(GetPngInfo().GetSRgbFlag() == 1);
        if (options.GetColorType() == ZenviNor.FileFormats.Png.PngColorType.IndexedColor)
        {
            options.SetColorPalette(GetPngInfo().GetPalette());
        }

        PngWriter.Save(stream, this, options, GetBounds(), false, GetPngInfo().GetMetadata());
    }
    #region Private Methods

    /// <summary>
    /// Keeps the width-in-Gamma and height-in-PixelWidth layout used by the constructors, so
    /// GetDpiX and GetDpiY report the new size.
    /// </summary>
    protected override void NotifyResized(int width, int height)
    {
        GetPngInfo().SetPixelWidth((uint)height);
        GetPngInfo().SetGamma((uint)width);
    }

    private void Next(IBoundsHandler sourceImage, int width, int height, ZenviNor.FileFormats.Png.PngColorType alignedColorType)
    {
        SetDataSource(sourceImage);
        // A PngRasterLoader source supplies its own settings and returns early, which skips the
        // width and height checks and ignores alignedColorType.
        if (sourceImage != null)
        {
            if (sourceImage is PngRasterLoader)
            {
                SetPngInfo(((PngRasterLoader)sourceImage).GetPngInfo());
                return;
            }
        }

        // The ImageProxy cast is evaluated only when IndexedColor is requested, because &&
        // short-circuits. Both branches end in Next(width, height, ...), which on the indexed path
        // keeps the settings just assigned.
        if (alignedColorType == ZenviNor.FileFormats.Png.PngColorType.IndexedColor && ((ImageProxy)sourceImage).GetImage() is PngImage)
        {
            // For indexed color the settings are taken from the PngImage that the proxy wraps.
            SetPngInfo(((PngImage)((ImageProxy)sourceImage).GetImage()).GetPngInfo());
            Next(width, height, alignedColorType);
        }
        else
        {
            Next(width, height, alignedColorType);
        }
    }

    private void Next(int width, int height, ZenviNor.FileFormats.Png.PngColorType alignedColorType)
    {
        // Sizes are checked before any settings are built; height is tested first, so a 0 by 0
        // request reports the height message.
        if (height <= 0)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PngImageException("Png image height should be more than zero.");
        }

        if (width <= 0)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PngImageException("Png image width should be more than zero.");
        }

        // The indexed path keeps the settings already assigned, if any, instead of building new
        // ones.
        if (alignedColorType == ZenviNor.FileFormats.Png.PngColorType.IndexedColor && GetPngInfo() != null)
        {
            Next(GetPngInfo());
        }
        else
        {
            SetPngInfo(new PngSaveSettings());
            GetPngInfo().SetColorType(alignedColorType);
            GetPngInfo().SetPixelWidth((uint)height);
            GetPngInfo().SetGamma((uint)width);
            // New settings always start at 8 bits per sample.
            GetPngInfo().SetBitDepth(8);
            Next(GetPngInfo());
        }
    }

    private void Next(PngSaveSettings imageData)
    {
        SetPngInfo(imageData);
    }
    #endregion
}
