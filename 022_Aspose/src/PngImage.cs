/*
 * PNG raster image whose format state lives in one PngEncoderSettings object held in pngImpl.
 * Every constructor ends by installing that object through SetPngInfo, because nearly every
 * property getter dereferences it. The loader-based constructors go through LoadData, which adopts
 * the header from a PngPixelLoader, shares the settings of a source indexed PngImage, or builds
 * fresh 8-bit settings. Width is held in the settings' GammaValue and height in TransparencyValue.
 * SaveData rebuilds PngOptions from the settings and hands them to PngWriter.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Png;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Xmp;

internal sealed class PngImage : RasterCachedImage, IReadinessCheck
{
    /// <summary>
    /// Shared by reference with any image whose settings were adopted through SetPngInfo, so
    /// changes made through either image show up in both.
    /// </summary>
    private PngEncoderSettings pngImpl;

    public PngImage(int width, int height)
        : this(width, height, PngColorType.Truecolor)
    { }

    public PngImage(string fileName)
        : this(fileName, PngColorType.Truecolor)
    { }

    public PngImage(RasterImage image) : this(image, PngColorType.Truecolor)
    { }

    public PngImage(string fileName, PngColorType preffededColorType)
    {
        if (fileName == null)
        {
            // A null path is rejected before any wrapper is created.
            throw new ArgumentNullException(StringTable.DecodeString(2109620066));
        }

        var file = new RasterImageWrapper(fileName);
        var loader = file.GetImage() as PngImage;
        if (loader != null)
        {
            // An indexed source forces IndexedColor whatever type was requested, so LoadData can
            // reuse the source's settings and palette.
            if (loader.GetPngInfo().ColorType == PngColorType.IndexedColor)
            {
                this.LoadData(file, file.GetImage().Width, file.GetImage().Height, PngColorType.IndexedColor);
                return;
            }

            this.LoadData(file, file.GetImage().Width, file.GetImage().Height, preffededColorType);
            return;
        }

        this.LoadData(file, file.GetImage().Width, file.GetImage().Height, preffededColorType);
    }

    public PngImage(RasterImage image, PngColorType preffededColorType)
    {
        RasterImageWrapper fi = new RasterImageWrapper(image);
        LoadData(fi, image.Width, image.Height, preffededColorType);
    }

    public PngImage(Stream stream)
    {
        RasterImageWrapper container = new RasterImageWrapper(stream);
        LoadData(container, container.GetImage().Width, container.GetImage().Height, PngColorType.Truecolor);
    }

    public PngImage(int width, int height, PngColorType pct)
    {
        this.LoadData(width, height, pct);
    }

    public PngImage(PngOptions options, int width, int height)
    {
        // Width goes into GammaValue and height into TransparencyValue, the same fields the Width
        // and Height getters read.
        this.SetPngInfo(new PngEncoderSettings(options));
        GetPngInfo().GammaValue = (uint) width;
        GetPngInfo().TransparencyValue = (uint) height;
        ApplyPngInfo(GetPngInfo());
    }

    /// <summary>
    /// Used only by Create; it installs the given settings as they are, without the size checks in
    /// LoadData.
    /// </summary>
    private PngImage(PngEncoderSettings image, IRasterImageArgb32PixelLoader loader)
    {
        DataLoader = loader;
        ApplyPngInfo(image);
    }

    /// <summary>
    /// Gets the number of bits allocated for a pixel. This property is read-only.
    /// </summary>
    /// <returns>The number of bits allocated for a pixel.</returns>
    public override int BitsPerPixel
    {
        get
        {
            {
                // Multiplies the per-channel depth by the channel count, e.g. BitDepth 8 gives 24
                // for Truecolor, 32 for TruecolorWithAlpha and 16 for GrayscaleWithAlpha.
                switch (pngImpl.ColorType)
                {
                    case PngColorType.Grayscale:
                        return (pngImpl.BitDepth);
                    case PngColorType.IndexedColor:
                        return (pngImpl.BitDepth);
                    case PngColorType.Truecolor:
                        return (pngImpl.BitDepth * 3);
                    case PngColorType.GrayscaleWithAlpha:
                        return (pngImpl.BitDepth * 2);
                    case PngColorType.TruecolorWithAlpha:
                        return (pngImpl.BitDepth * 4);
                }
            }

            // Reached only for a colour type that no case handles, and then reports the bare
            // per-channel depth.
            return pngImpl.BitDepth;
        }
    }

    /// <summary>
    /// Gets the height in pixels of this <see cref="PngImage"/>. This property is read-only.
    /// </summary>
    /// <value>The height in pixels of this <see cref="PngImage"/>.</value>
    public override Int32 Height
    {
        get
        {
            return (Int32)pngImpl.TransparencyValue;
        }
    }

    /// <summary>
    /// Gets or sets the horizontal resolution of this <see cref="PngImage"/>.
    /// </summary>
    public override double HorizontalResolution
    {
        get
        {
            // HasGamma acts as the "resolution present" flag here; when it is false, the base
            // class value is returned.
            return pngImpl.HasGamma ? pngImpl.HorizontalResolution : base.HorizontalResolution;
        }

        set
        {
            pngImpl.HorizontalResolution = value;
            // Setting either resolution sets the flag, so the other resolution getter then returns
            // its settings value instead of the base value, and SaveData writes both.
            pngImpl.HasGamma = true;
        }
    }

    /// <summary>
    /// Gets the raw data format for this <see cref="PngImage"/>.
    /// </summary>
    /// <returns>Returns a <see cref="PixelDataFormat"/> that specifies the pixel format.
    /// </returns>
    public override PixelDataFormat RawDataFormat
    {
        get
        {
            switch (this.pngImpl.ColorType)
            {
                case PngColorType.Grayscale:
                    return PixelDataFormat.Grayscale;
                case PngColorType.Truecolor:
                    return PixelDataFormat.Rgb24BppPng;
                case PngColorType.IndexedColor:
                    return PixelDataFormat.RgbIndexed8Bpp;
                case PngColorType.GrayscaleWithAlpha:
                    return PixelDataFormat.GrayscaleAlpha;
                case PngColorType.TruecolorWithAlpha:
                    return PixelDataFormat.Rgba32Bpp;
                default:
                    // An unknown colour type throws instead of guessing a format.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// Gets or sets the vertical resolution of this <see cref="PngImage"/>.
    ///  </summary>
    public override double VerticalResolution
    {
        get
        {
            return pngImpl.HasGamma ? pngImpl.VerticalResolution :
                base.VerticalResolution;
        }

        set
        {
            pngImpl.VerticalResolution = value;
            pngImpl.HasGamma = true;
        }
    }

    /// <summary>
    /// Gets the width, in pixels, of this <see cref="PngImage"/>. This property is read-only.
    /// </summary>
    /// <value>The width in pixels of this <see cref="PngImage"/>.</value>
    public override Int32 Width
    {
        get
        {
            return (Int32)pngImpl.GammaValue;
        }
    }

    /// <summary>
    /// Gets or sets whether image has transparent color.
    /// </summary>
    public override bool HasTransparentColor
    {
        get
        {
            return pngImpl.IsInterlaced;
        }

        set
        {
            pngImpl.IsInterlaced = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether image has alpha channel.
    /// </summary>
    public override bool HasAlpha
    {
        get
        {
            // An indexed image counts as having alpha only when it has a palette and that palette
            // contains transparent entries.
            return (this.pngImpl.ColorType == PngColorType.TruecolorWithAlpha
                || this.pngImpl.ColorType == PngColorType.GrayscaleWithAlpha
                || (this.pngImpl.ColorType == PngColorType.IndexedColor
                    && this.pngImpl.Palette != null
                    && ColorPaletteHelper.HasTransparentColors(this.pngImpl.Palette)));
        }
    }

    public override Aspose.PSD.Color TransparentColor
    {
        get
        {
            return pngImpl.TransparentColor;
        }

        set
        {
            pngImpl.TransparentColor = value;
        }
    }

    public override bool HasBackgroundColor
    {
        get
        {
            return pngImpl.HasTransparency;
        }

        set
        {
            pngImpl.HasTransparency = value;
        }
    }

    public override Aspose.PSD.Color BackgroundColor
    {
        get
        {
            return pngImpl.BackgroundColor;
        }

        set
        {
            pngImpl.BackgroundColor = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is progressive.
    /// </summary>
    public bool IsProgressive()
    {
        {
            // Only the exact value 1 means progressive; any other stored value reads as false.
            return (pngImpl.Progressive == 1);
        }
    }

    public bool IsReady()
    {
        // Readiness is the same as progressive here.
        return this.IsProgressive();
    }

    public override FileFormat FileFormat
    {
        get { return FileFormat.Png; }
    }

    public override XmpPacketWrapper XmpData
    {
        get
        {
            return pngImpl.XmpData;
        }
        set
        {
            pngImpl.XmpData = value;
        }
    }

    protected override Boolean DoUseRecursion(Image.ImageOperation operation)
    {
        // Proportional resizes always use recursion; every other operation is decided by the base
        // class.
        if (operation == Image.ImageOperation.ResizeHeightProportionally
            || operation == Image.ImageOperation.ResizeWidthProportionally)
        {
            return true;
        }

        return base.DoUseRecursion(operation);
    }

    /// <summary>
    /// Gets the PNG settings.
    /// </summary>
    /// <returns>Native image object</returns>
    internal PngEncoderSettings GetPngInfo() { return pngImpl; }

    /// <summary>
    /// Sets the PNG settings.
    /// </summary>
    /// <param name="image">The image.</param>
    internal void SetPngInfo(PngEncoderSettings image)
    {
        pngImpl = image;
        // Copies the settings palette into the Palette property so the base image and the settings
        // start out with the same palette.
        Palette = pngImpl.Palette;
    }

    internal override IColorPalette GetPaletteInternal()
    {
        var res = base.GetPaletteInternal();
        // Falls back to the settings palette only when the base class has none and settings have
        // been installed.
        if (res == null && GetPngInfo() != null)
        {
            return GetPngInfo().Palette;
        }

        return res;
    }

    internal override bool SetPaletteInternal(IColorPalette value)
    {
        bool hasPaletteSet = base.SetPaletteInternal(value);
        // If the base class does not accept the palette, it is stored in the settings only when
        // they already hold one; the return value reports whether either store happened.
        if (!hasPaletteSet)
        {
            hasPaletteSet = (GetPngInfo().Palette != null);
            if (hasPaletteSet)
            {
                GetPngInfo().Palette = value;
            }
        }

        return hasPaletteSet;
    }


    /// <summary>
    /// Gets last modification data time of the image.
    /// </summary>
    /// <returns>Last modification data time.</returns>
    public override System.DateTime GetModifyDate(bool loadFromFile)
    {
        if (!loadFromFile && !string.IsNullOrEmpty(GetPngInfo().Label))
        {
            // Uses the stored Label as the modification time; DateTime.Parse reads it with the
            // current culture and throws FormatException if it is not a date.
            return System.DateTime.Parse(GetPngInfo().Label);
        }

        return base.GetModifyDate(loadFromFile);
    }

    protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // The settings are updated before the base handler runs, so anything reacting to the
        // change sees the new palette in pngImpl.
        this.pngImpl.Palette = newPalette;
        base.OnPaletteChanged(oldPalette, newPalette);
    }

    /// <summary>
    /// Gets default options.
    /// </summary>
    /// <param name="args">The arguments.</param>
    /// <returns>Options with all default values.</returns>
    public override ImageOptionsBase GetDefaultOptions(object[] args)
    {
        // The arguments are ignored; defaults are the same for every call.
        return new PngOptions();
    }

    public override ImageOptionsBase GetOriginalOptions()
    {
        PngEncoderSettings thisImpl = GetPngInfo();
        var result = new PngOptions();
        result.BitDepth = thisImpl.BitDepth;
        result.ColorType = thisImpl.ColorType;
        result.XmpData = thisImpl.XmpData;
        // The settings store progressive mode as a number, converted here to a bool by the same
        // "equals 1" rule used in IsProgressive.
        result.Progressive = thisImpl.Progressive == 1;
        result.CompressionLevel = thisImpl.CompressionLevel;
        // Resolution is included only when HasGamma marks it as set, matching the resolution
        // getters.
        if (thisImpl.HasGamma)
        {
            result.ResolutionSettings = new ResolutionSetting(thisImpl.HorizontalResolution, thisImpl.VerticalResolution);
        }

        // A palette is passed on only for indexed images.
        if (result.ColorType == PngColorType.IndexedColor)
        {
            result.Palette = thisImpl.Palette;
        }

        return result;
    }

    protected override void UpdateMetadata()
    {
        // When XMP updates are enabled, an existing Label is kept; otherwise the label is stamped
        // with the current UTC time in a fixed format string.
        if (UpdateXmpData)
        {
            try
            {
                string format = StringTable.DecodeString(2109501865);
                DateTime when;
                var modificationTime = !string.IsNullOrEmpty(GetPngInfo().Label)
                    ? GetPngInfo().Label
                    : (when = DateTime.UtcNow).ToString(format);

                GetPngInfo().Label = modificationTime;
            }
            catch (Exception)
            {
            }
        }

        base.UpdateMetadata();
    }

    internal static PngImage Create(PngEncoderSettings image, IRasterImageArgb32PixelLoader loader)
    {
        return new PngImage(image, loader);
    }

    protected override void SaveData(Stream stream)
    {
        // Runs first so the Label timestamp exists before it is passed to PngWriter.
        this.UpdateMetadata();
        PngOptions options = new PngOptions();
        options.ColorType = GetPngInfo().ColorType;
        options.XmpData = GetPngInfo().XmpData;
        options.CompressionLevel = GetPngInfo().CompressionLevel;
        if (GetPngInfo().HasGamma)
        {
            options.ResolutionSettings = new ResolutionSetting(GetPngInfo().HorizontalResolution, GetPngInfo().VerticalResolution);
        }

        options.Progressive = GetPngInfo().Progressive == 1;
        if (options.ColorType == PngColorType.IndexedColor)
        {
            options.Palette = GetPngInfo().Palette;
        }

        // Writes the whole image bounds, with the settings Label as the stored text.
        PngWriter.Save(stream, this, options, this.Bounds, false, GetPngInfo().Label);
    }

    protected override void UpdateDimensions(Int32 width, Int32 height)
    {
        // Keeps the same field mapping as the constructors: height in TransparencyValue, width in
        // GammaValue.
        GetPngInfo().TransparencyValue = (uint) height;
        GetPngInfo().GammaValue = (uint) width;
    }

    private void LoadData(IRasterImageArgb32PixelLoader loader, int width, int height, PngColorType pngColorType)
    {
        // The loader is always installed, even when the branches below ignore the supplied width
        // and height.
        DataLoader = loader;
        if (loader != null && loader is PngPixelLoader)
        {
            // A PngPixelLoader already carries a decoded header, so its settings are adopted and
            // the size arguments are not used.
            SetPngInfo(((PngPixelLoader)loader).GetImageHeader());
            return;
        }

        // The wrapper cast is evaluated only for IndexedColor, thanks to short-circuit evaluation;
        // in that case the source image's settings object is shared rather than copied.
        if (pngColorType == PngColorType.IndexedColor && ((RasterImageWrapper) loader).GetImage() is PngImage)
        {
            this.SetPngInfo(((PngImage)((RasterImageWrapper) loader).GetImage()).GetPngInfo());
            this.LoadData(width, height, pngColorType);
            return;
        }

        this.LoadData(width, height, pngColorType);
    }

    private void LoadData(Int32 width, Int32 height, PngColorType colorType)
    {
        // Height is checked before width, so a 0x0 request reports the height error.
        if (height <= 0)
        {
            throw new PngImageException(StringTable.DecodeString(2109632091));
        }

        if (width <= 0)
        {
            throw new PngImageException(StringTable.DecodeString(2109634359));
        }

        // Indexed images that already have settings keep them untouched, including their stored
        // dimensions; the width and height passed in are only validated.
        if (colorType == PngColorType.IndexedColor && GetPngInfo() != null)
        {
            ApplyPngInfo(GetPngInfo());
            return;
        }

        // Fresh settings use 8 bits per channel, e.g. 100x50 Truecolor gives GammaValue 100,
        // TransparencyValue 50 and BitsPerPixel 24.
        SetPngInfo(new PngEncoderSettings());
        GetPngInfo().ColorType = colorType;
        GetPngInfo().TransparencyValue = (uint) height;
        GetPngInfo().GammaValue = (uint) width;
        GetPngInfo().BitDepth = 8;
        ApplyPngInfo(GetPngInfo());
    }

    private void ApplyPngInfo(PngEncoderSettings image)
    {
        // Only delegates to SetPngInfo, so it also refreshes the Palette property from the
        // settings.
        this.SetPngInfo(image);
    }
}
