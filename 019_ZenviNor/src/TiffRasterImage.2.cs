/*
 * TiffRasterImage is a raster image that carries TIFF encoding options alongside its width, height
 * and pixel source, and it can be loaded from a stream, a file, another raster image, or a cloned
 * container. Saving runs through WriteTiffData. It works on a copy of the options, fixes up the
 * strip, compression and YCbCr tags, and reserves room for the image file directory at the
 * writer's current position. Pixels then go through a StripEncoder that writes strips right after
 * that directory, and the writer rewinds to write the directory with the real strip offsets and
 * byte counts. StripTable records offsets and byte counts as rows advance, and the OJPEG variants
 * buffer the encoded bytes to find the start-of-scan marker and shift the first strip past the
 * JPEG header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.Exif;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;
using ZenviNor.Xmp;

/// <summary>
/// Raster image backed by TIFF encoding options.
/// </summary>
internal sealed class TiffRasterImage : ImageBase3
{
    /// <summary>
    /// Encoding options of this image, stored by Load or the dimension constructors and set to null
    /// by ReleaseManagedResources; the resolution properties fall back to the base values whenever
    /// it is null.
    /// </summary>
    private EncodeContext _tiffOptions;
    /// <summary>
    /// Stored dimensions returned by Height and Width; they change only through Load, the
    /// constructors and ResizeHeightWidthDataStreamContainerSupport, not by querying the pixel
    /// source.
    /// </summary>
    private int _height;
    private int _width;
    private ExifData _exifData;
    private XmpPacketWrapper _xmpPacket;
    /// <summary>
    /// Tag store built once in the private constructor from whatever options object was passed to
    /// it; GetTags and SetTags simply delegate to it.
    /// </summary>
    private readonly TagStore _tags;
    private bool _isModified;
    /// <summary>
    /// True only on clones made by CloneImage whose pixel container is a copied
    /// TiffDataStreamContainer; it tells ReleaseManagedResources to clear that copy's source
    /// container.
    /// </summary>
    private bool _isExtended;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRasterImage" /> class and loads an existing image from a stream.
    /// </summary>
    /// <param name="stream">The stream with raw image data.</param>
    public TiffRasterImage(Stream stream)
        : this(stream, new EncodeContext(TiffExpectedFormat.Default))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRasterImage" /> class and loads an existing  image using the specified options.
    /// </summary>
    /// <param name="stream">The stream with raw image data.</param>
    /// <param name="options">The TIFF options.</param>
    public TiffRasterImage(Stream stream, EncodeContext options)
        : this(options)
    {
        // This check runs only after this(options) has already executed, so the private
        // constructor has built the tag store from the same value before the null test.
        if (options == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933782515));
        }

        // Load installs the loader as the pixel source and copies width, height, raw data settings
        // and, for TIFF sources, Exif and XMP.
        Load(new ImageLoader3(stream), options);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRasterImage" /> class and loads an existing image from a file.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    public TiffRasterImage(string filePath)
        : this(filePath, new EncodeContext(TiffExpectedFormat.Default))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRasterImage" /> class and loads an existing image from a file using
    /// the specified options.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="options">The TIFF options.</param>
    public TiffRasterImage(string filePath, EncodeContext options)
        : this(options)
    {
        if (options == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933782522));
        }

        // Same loading path as the stream overload, with the loader reading from the file path
        // instead.
        Load(new ImageLoader3(filePath), options);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRasterImage" /> class from another raster image.
    /// </summary>
    /// <param name="image">The source image.</param>
    public TiffRasterImage(RasterImage image)
        : this(image, new EncodeContext(TiffExpectedFormat.Default))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRasterImage" /> class from another raster image using the specified options.
    /// </summary>
    /// <param name="image">The source image.</param>
    /// <param name="options">The TIFF options.</param>
    public TiffRasterImage(RasterImage image, EncodeContext options)
        : this(options)
    {
        if (options == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933782501));
        }

        // Same loading path, with the loader wrapping an already decoded raster image.
        Load(new ImageLoader3(image), options);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRasterImage" /> class with the given dimensions.
    /// </summary>
    /// <param name="tiffOptions">Tiff options of original image.</param>
    /// <param name="width">Width of original image.</param>
    /// <param name="height">Height of original image.</param>
    public TiffRasterImage(EncodeContext tiffOptions, int width, int height) : this(tiffOptions)
    {
        if (tiffOptions == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933782292));
        }

        // The chained private constructor does not store the options, so they are assigned here;
        // no pixel source is attached, and CloneImage and CloneWithSettings supply one after
        // construction.
        _tiffOptions = tiffOptions;
        _width = width;
        _height = height;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRasterImage" /> class with the given dimensions and pixel source.
    /// </summary>
    /// <param name="tiffOptions">Tiff options of original image.</param>
    /// <param name="width">Width of original image.</param>
    /// <param name="height">Height of original image.</param>
    /// <param name="source">Pixels of original image.</param>
    private TiffRasterImage(EncodeContext tiffOptions, int width, int height, IBitmapSource source)
        : this(tiffOptions)
    {
        if (tiffOptions == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933782303));
        }

        _tiffOptions = tiffOptions;
        _width = width;
        _height = height;
        // A null source leaves DataStreamContainer at whatever the base class holds.
        if (source != null)
        {
            DataStreamContainer = source;
        }
    }

    /// <summary>
    /// Common setup shared by every constructor: caching is switched off, a TiffPixelCache bound to
    /// this instance is installed, and the tag store is created; _tiffOptions is not assigned here.
    /// </summary>
    private TiffRasterImage(EncodeContext tiffOptions)
    {
        _isModified = false;
        SetCacheEnabled(false);
        SetPixelCache(new TiffPixelCache(this));
        _tags = new TagStore(tiffOptions);
    }

    /// <summary>
    /// Gets or sets the background color.
    /// </summary>
    public override Color BackgroundColor
    {
        get
        {
            // Goes through GetTiffImage, so reading or writing the color after disposal throws
            // from VerifyNotDisposed.
            return GetTiffImage().BackgroundColor;
        }

        set
        {
            GetTiffImage().BackgroundColor = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the image has an alpha channel.
    /// </summary>
    public override bool HasAlphaChannel
    {
        get
        {
            // Alpha counts only when the options both flag it and say how it is stored; for
            // example HasAlpha true with ExtraSamples Unspecified yields false.
            return GetTiffImage().HasAlpha && GetTiffImage().ExtraSamples != TiffAlphaStorage.Unspecified;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the alpha is associated.
    /// </summary>
    /// <value>Indicates whether the alpha is associated.</value>
    /// <returns>Indicates whether the alpha is associated</returns>
    public override bool IsAlphaAssociated
    {
        get
        {
            // Only the Associated storage mode counts, so Unassociated or Unspecified alpha both
            // return false.
            return GetTiffImage().HasAlpha && GetTiffImage().ExtraSamples == TiffAlphaStorage.Associated;
        }
    }

    /// <summary>
    /// Sets the modified flag.
    /// </summary>
    public override bool IsModified
    {
        set
        {
            // Write-only; the class keeps no getter for this flag.
            _isModified = value;
        }
    }

    /// <summary>
    /// Gets or sets the XMP packet.
    /// </summary>
    public override XmpPacketWrapper XmpPacket
    {
        get
        {
            return _xmpPacket;
        }

        set
        {
            _xmpPacket = value;
        }
    }

    /// <summary> Gets number of bits per component.</summary>
    /// <returns>Bits per component</returns>
    /// <exception cref="ImageDisposedException">Image is already disposed.</exception>
    public override int BitsPerSample
    {
        get
        {
            this.VerifyNotDisposed();

            return GetTiffImage().BitsPerSample;
        }
    }

    /// <summary>
    /// Height of this image.
    /// </summary>
    /// <value>Image height</value>
    /// <returns>Image height</returns>
    public override int Height
    {
        get
        {
            // Returns the stored field, so it reflects the last resize or load rather than the
            // pixel container's own size.
            return _height;
        }
    }

    /// <summary>
    /// Width of this image.
    /// </summary>
    /// <value>Image width</value>
    /// <returns>Image width</returns>
    public override int Width
    {
        get
        {
            return _width;
        }
    }

    /// <inheritdoc/>
    public override double HorizontalResolution
    {
        get
        {
            // Uses the read-only accessor of the XResolution tag; with options present and a tag
            // of 300/1 this returns 300.0, otherwise the base resolution is used.
            TiffRational res = null;
            if (_tiffOptions != null)
            {
                res = _tiffOptions.XResolution_ReadOnlyAccess();
            }

            return res != null ? res.ValueD : base.HorizontalResolution;
        }

        set
        {
            if (_tiffOptions != null)
            {
                // The double is turned into a rational by ApproximateFraction; the base resolution
                // is left untouched whenever options exist.
                _tiffOptions.XResolution_AccessForChange = TiffRational.ApproximateFraction(value);
            }
            else
            {
                base.HorizontalResolution = value;
            }
        }
    }

    /// <inheritdoc/>
    public override double VerticalResolution
    {
        get
        {
            TiffRational res = null;
            if (_tiffOptions != null)
            {
                // Mirrors HorizontalResolution using the YResolution tag and the base vertical
                // value as fallback.
                res = _tiffOptions.YResolution_ReadOnlyAccess();
            }

            return res != null ? res.ValueD : base.VerticalResolution;
        }

        set
        {
            if (_tiffOptions != null)
            {
                // Stored only in the options as an approximated fraction when they exist.
                _tiffOptions.YResolution_AccessForChange = TiffRational.ApproximateFraction(value);
            }
            else
            {
                base.VerticalResolution = value;
            }
        }
    }

    /// <summary>
    /// Gets the data source.
    /// </summary>
    internal override DecoderOptions DataSource
    {
        get
        {
            // When a source image is present its data source takes precedence over the one set on
            // this instance.
            return GetSourceImage() != null ? GetSourceImage().DataSource : base.DataSource;
        }
    }

    /// <summary>
    /// Gets a palette for indexed styled image.
    /// </summary>
    /// <value>
    /// Color palette.
    /// </value>
    internal override IColorPalette ColorPalette
    {
        get
        {
            // A palette set on the base class wins; the palette in the TIFF options is only the
            // fallback.
            IColorPalette paletteTmp = base.ColorPalette;
            if (paletteTmp == null && GetTiffImage() != null)
            {
                return GetTiffImage().Palette;
            }

            return paletteTmp;
        }
    }

    /// <summary>
    /// Gets the TIFF options of this image.
    /// </summary>
    /// <returns>The options of this tiff file.</returns>
    public EncodeContext GetTiffImage()
    {
        // All option-based properties pass through here, so they throw once the image is disposed.
        this.VerifyNotDisposed();

        return _tiffOptions;
    }

    /// <summary>
    /// Gets the exif data for this file.
    /// </summary>
    /// <returns>The exif data for this file.</returns>
    public ExifData GetExifData()
    {
        // Returns the stored reference as it is.
        return _exifData;
    }

    /// <summary>
    /// Sets the exif data for this file.
    /// </summary>
    /// <param name="exifData">The exif data.</param>
    public void SetExifData(ExifData exifData)
    {
        _exifData = exifData;
    }

    /// <summary>
    /// Gets the tags.
    /// </summary>
    /// <returns>The tags.</returns>
    public List<TagEntry> GetTags()
    {
        // Delegates to the tag store created in the private constructor.
        return _tags.GetTags();
    }

    /// <summary>
    /// Sets the tags.
    /// </summary>
    /// <param name="tags">The tags.</param>
    public void SetTags(List<TagEntry> tags)
    {
        _tags.SetTags(tags);
    }

    /// <inheritdoc/>
    public override ParentFrame GetUnderlyingTiffImage()
    {
        // Exposes the same options object that GetTiffImage returns.
        return GetTiffImage();
    }

    /// <summary>
    /// Makes horizontal and vertical resolution equal by resampling the image.
    /// </summary>
    public void NormalizeResolution()
    {
        TiffRational xResolution, yResolution;
        // Tags are read straight from the options; their Value is an array of rationals and only
        // the first element is used.
        TiffDataType xTag = GetTiffImage().GetTag(TiffTags.Xresolution);
        TiffDataType yTag = GetTiffImage().GetTag(TiffTags.Yresolution);
        if (xTag != null && yTag != null)
        {
            xResolution = ((TiffRational[])xTag.Value)[0];
            yResolution = ((TiffRational[])yTag.Value)[0];
            // The comparison is on numerator and denominator, not the value, so 600/2 against
            // 300/1 still enters this block; it then takes the else branch with ratio 1, so the
            // width stays the same and XResolution becomes 300/1.
            if (xResolution.Nominator != yResolution.Nominator || xResolution.Denominator != yResolution.Denominator)
            {
                // The axis with the higher resolution is kept and the other is stretched; for
                // example x = 300, y = 150 and Height 100 give a ratio of 2, a new height of 200
                // and YResolution set to 300 (the cast truncates).
                if (xResolution.Value > yResolution.Value)
                {
                    double ratio = xResolution.ValueD / yResolution.ValueD;
                    int newHeight = (int)(Height * ratio);
                    ResizeImage(Width, newHeight, InterpolationMode2.LanczosResample);
                    ((TiffRational[])yTag.Value)[0] = new TiffRational(xResolution.Nominator, xResolution.Denominator);
                }
                else
                {
                    // Symmetric case: with y larger, the width grows by y/x and XResolution takes
                    // the Y value.
                    double ratio = yResolution.ValueD / xResolution.ValueD;
                    int newWidth = (int)(Width * ratio);
                    ResizeImage(newWidth, Height, InterpolationMode2.LanczosResample);
                    ((TiffRational[])xTag.Value)[0] = new TiffRational(yResolution.Nominator, yResolution.Denominator);
                }

                // Marks the image modified after the resize and the tag rewrite.
                SetModified(true);
            }
        }
    }

    /// <summary>
    /// Creates a copy of the specified image.
    /// </summary>
    /// <param name="image">The image to copy.</param>
    /// <returns>The copy.</returns>
    public static TiffRasterImage CloneImage(TiffRasterImage image)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933782278));
        }

        // The options are duplicated through the EncodeContext copy constructor, so the clone and
        // the source do not share an options object.
        EncodeContext options = new EncodeContext(image._tiffOptions);
        TiffRasterImage clone = new TiffRasterImage(options, image._width, image._height);
        // The clone gets pixels in one of three ways: a cloned TIFF container, the same non-TIFF
        // container object, or a full pixel copy.
        TiffDataStreamContainer container = image.DataStreamContainer as TiffDataStreamContainer;
        // The data source is set before any pixels are attached or copied into the clone.
        clone.SetDataSource(image.DataSource, false);
        if (container != null)
        {
            // The cloned container is re-owned by the clone, and _isExtended makes the clone clear
            // it on release.
            TiffDataStreamContainer containerCopy = container.Clone();
            containerCopy.SetOwner(clone);
            clone.DataStreamContainer = containerCopy;
            clone._isExtended = true;
        }
        else if (image.DataStreamContainer != null)
        {
            // Non-TIFF containers are assigned as the very same object to the clone.
            clone.DataStreamContainer = image.DataStreamContainer;
        }
        else
        {
            // With no container, the source pushes its full native bounds through a PixelWriter
            // into the clone.
            image.LoadPixels(image.NativeBoundsNoScale, new PixelWriter(clone));
        }

        if (image.XmpPacket != null)
        {
            // The XMP packet is cloned, so editing the clone's packet leaves the source's
            // unchanged.
            clone.XmpPacket = image.XmpPacket.Clone();
        }

        return clone;
    }

    /// <summary>
    /// Creates a copy of the specified image with other TIFF options.
    /// </summary>
    /// <param name="image">The image to copy.</param>
    /// <param name="options">The TIFF options of the copy.</param>
    /// <returns>The copy.</returns>
    public static TiffRasterImage CloneWithSettings(TiffRasterImage image, EncodeContext options)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933782321));
        }

        if (options == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933782336));
        }

        // Unlike CloneImage, the clone always receives decoded pixels through LoadPixels, so it is
        // encoded with the new options regardless of the source container.
        TiffRasterImage clone = new TiffRasterImage(options, image._width, image._height);
        clone.SetDataSource(image.DataSource, false);
        image.LoadPixels(image.NativeBoundsNoScale, new PixelWriter(clone));
        return clone;
    }

    internal void SyncSubImageSettings()
    {
        // Hands a fresh copy of the current options to a TIFF container so that it uses the
        // settings now in force; other container types are left alone.
        TiffDataStreamContainer container = DataStreamContainer as TiffDataStreamContainer;
        if (container != null)
        {
            container.UpdateOptions(new EncodeContext(GetTiffImage()));
        }
    }

    internal static TiffRasterImage Create(EncodeContext options, int width, int height, IBitmapSource source)
    {
        // Internal entry point to the private constructor that accepts a pixel source.
        return new TiffRasterImage(options, width, height, source);
    }

    /// <summary>
    /// Writes the TIFF.
    /// </summary>
    /// <exception cref="FrameworkException">Not enough memory, please use stream overloading in such case</exception>
    internal static void WriteTiffData(
        RasterImage img,
        TiffStreamWriter writer,
        bool isFirst,
        EncodeContext originalOptions,
        ExifData exifData,
        XmpPacketWrapper xmp,
        Rectangle newBounds)
    {
        EncodeContext currentOptions;
        // The options are copied under a lock on the original, and every later change touches only
        // this copy, which the outer finally disposes.
        lock (originalOptions)
        {
            currentOptions = new EncodeContext(originalOptions);
        }
        try
        {
            currentOptions.UpdateByteOrder();
            // An empty rectangle means the whole native image is written.
            if (newBounds.IsEmpty)
            {
                newBounds = img.NativeBoundsNoScale;
            }

            // Set new dimensions
            currentOptions.ImageWidth = (uint)newBounds.Width;
            currentOptions.ImageLength = (uint)newBounds.Height;
            // uint.MaxValue in RowsPerStrip stands for a single strip and is replaced by the
            // height; for example a 480-row image gets RowsPerStrip 480.
            currentOptions.RowsPerStrip = currentOptions.RowsPerStrip == uint.MaxValue ? (uint)newBounds.Height : currentOptions.RowsPerStrip;

            if (currentOptions.Compression == TiffCompressions.Jpeg)
            {
                // JPEG output is always one strip covering the full height; subsampling defaults
                // to 2×2 for YCbCr and 1×1 otherwise, and planar config defaults to contiguous,
                // each only when not already set.
                currentOptions.RowsPerStrip = (uint)newBounds.Height;

                if (currentOptions.Photometric == TiffPhotometrics.Ycbcr)
                {
                    if (!currentOptions.IsActive(TiffTags.YcbcrSubSampling))
                    {
                        currentOptions.YcbcrSubSampling = new ushort[] { 2, 2 };
                    }
                }
                else
                {
                    if (!currentOptions.IsActive(TiffTags.YcbcrSubSampling))
                    {
                        currentOptions.YcbcrSubSampling = new ushort[] { 1, 1 };
                    }
                }

                if (!currentOptions.IsActive(TiffTags.PlanarConfig))
                {
                    currentOptions.PlanarConfig = TiffPlanarConfigs.Contiguous;
                }
            }

            if (currentOptions.Compression == TiffCompressions.Ojpeg)
            {
                currentOptions.RowsPerStrip = (uint)newBounds.Height;
                // OJPEG needs JpegInterchangeFormat and its length; both start as one-element
                // placeholders and are filled in after the pixel data is written.
                TiffLongType jpegIFOffset = new TiffLongType(TiffTags.JpegInerchangeFormat) { Values = new uint[1] };
                currentOptions.Add(jpegIFOffset);
                TiffLongType jpegIFLength = new TiffLongType(TiffTags.JpegInterchangeFormatLength) { Values = new uint[1] };
                currentOptions.Add(jpegIFLength);
            }

            // YCbCr output without JPEG compression also defaults to 2×2 subsampling when the tag
            // is not active.
            if (currentOptions.Photometric == TiffPhotometrics.Ycbcr)
            {
                if (!currentOptions.IsActive(TiffTags.YcbcrSubSampling))
                {
                    currentOptions.YcbcrSubSampling = new ushort[] { 2, 2 };
                }
            }

            // One-element placeholders let the directory size be computed before the real strip
            // count is known.
            currentOptions.StripOffsets = new uint[1]; //new value will be written later
            currentOptions.StripByteCounts = new uint[1]; //new value will be written later

            // An inactive RowsPerStrip becomes uint.MaxValue; in StripTable that gives 480 /
            // MaxValue = 0 with a remainder, so a 480-row image gets exactly one strip.
            if (!currentOptions.IsActive(TiffTags.RowsPerStrip))
            {
                currentOptions.RowsPerStrip = uint.MaxValue;
            }

            // The tag writer, page info and TagApplier bring the options in line with the image
            // being written, and the page's own tags are then added to the copy.
            ITagWriter tagWriter = TagWriterFactory.Create(currentOptions);
            TiffPageInfo pageInfo = TiffPageBuilder.Build(currentOptions, img, newBounds);
            TagApplier tagApplier = new TagApplier(pageInfo, tagWriter, true);
            tagApplier.Apply(currentOptions);
            currentOptions.AddRange(pageInfo.GetTags(false).ToArray());

            TiffDataType[] exifTags = null;
            TiffDataType[] gpsTags = null;
            // Exif and GPS tag arrays are taken from the Exif data only when it is present.
            if (exifData != null)
            {
                exifTags = exifData.ExifTags;
                gpsTags = exifData.GPSTags;
            }

            TiffDataType[] xmpTags = null;
            // An XMP packet stored in the options replaces the xmp argument.
            if (currentOptions.XmpData != null)
            {
                xmp = currentOptions.XmpData;
            }

            if (xmp != null)
            {
                // The packet is serialized to XML and stored as UTF-8 bytes in an undefined-type
                // XmlPacket tag.
                TiffUndefinedType xmpTag = new TiffUndefinedType(TiffTags.XmlPacket);
                string xmlValue = xmp.GetXmlValue();
                xmpTag.Data = Encoding.UTF8.GetBytes(xmlValue);
                xmpTags = new TiffDataType[] { xmpTag };
            }

            // The directory and its size are fixed before any pixels, so pixel data starts at
            // ifdStartOffset + ifdSize; a writer at 8 with a 200-byte directory puts the first
            // strip at 208.
            TiffDirectory dir = new TiffDirectory(currentOptions.ByteOrder, exifTags, gpsTags, xmpTags, currentOptions.OffsetToNextIfd);
            long ifdStartOffset = writer.Position;
            long ifdSize = dir.GetTotalSize();
            StripEncoder pixelDataWriter = CreatePixelDataWriter(currentOptions, (uint)(ifdStartOffset + ifdSize), writer, newBounds.Width, newBounds.Height, img.DataSource);
            try
            {
                // newBounds may reach past the image, so only the overlap is loaded, while the
                // pipeline is still sized to newBounds.
                Rectangle canvasArea = Rectangle.Intersect(newBounds, img.NativeBoundsNoScale);
                PixelPipeline pipeline = new PixelPipeline(img, newBounds, pixelDataWriter, img.GetRawDataSettings(), true);
                try
                {
                    if (canvasArea.Width > 0 && canvasArea.Height > 0)
                    {
                        // Raw CMYK path: when the image caches raw channel data and the output is
                        // Separated with a CMYK or CMYKA layout, raw bytes go straight to the
                        // encoder instead of through the ARGB pipeline.
                        if (img.IsCachingChannel
                            && img.IsRawDataAvailable
                            && currentOptions.Photometric == TiffPhotometrics.Separated
                            && img.ComponentLayout != null
                            && (img.ComponentLayout == ColorFormatKind.Cmyka || img.ComponentLayout == ColorFormatKind.Cmyk))
                        {
                            ColorSpaceInfo rawSettings = new ColorSpaceInfo();
                            rawSettings.Format = ColorFormatKind.Cmyk;
                            // Stride is bytes per CMYK pixel times the overlap width, matching the
                            // rows LoadRawData delivers.
                            rawSettings.Stride = rawSettings.Format.GetBytesPerPixel() * canvasArea.Width;
                            RegionWriter regionWriter = new RegionWriter(pixelDataWriter, rawSettings);
                            img.LoadRawData(canvasArea, rawSettings, regionWriter);
                        }
                        else
                        {
                            // ARGB path: filters are stacked in front of the pipeline, with the
                            // last one added being the outermost.
                            IPixelSink upplyResultWriter = pipeline;
                            if (img.IsAlphaAssociated)
                            {
                                // Images with associated alpha pass through BackgroundFilter using
                                // their transparent and background colors.
                                int transparentColor = img.TransparentColor.ToArgb();
                                upplyResultWriter = new BackgroundFilter(transparentColor, img.BackgroundColor.ToArgb(), upplyResultWriter);
                            }

                            // When the source has alpha but the output declares no extra sample,
                            // BackdropFilter applies the option's background color so the alpha is
                            // not carried into the file.
                            if (img.HasAlphaChannel && currentOptions.ExtraSamples == TiffAlphaStorage.Unspecified)
                            {
                                upplyResultWriter = new BackdropFilter(currentOptions.BackgroundColor.ToArgb(), upplyResultWriter);
                            }

                            img.LoadPixels(canvasArea, upplyResultWriter);
                        }
                    }

                    // Flushing comes before disposal so that all strip bytes are written and
                    // counted before the offsets are read.
                    pipeline.Flush();
                }
                finally
                {
                    ((IDisposable)pipeline).Dispose();
                }

                // The real strip arrays replace the placeholders; for OJPEG these getters already
                // shift the first strip past the JPEG header.
                currentOptions.StripByteCounts = pixelDataWriter.StripByteCounts;
                currentOptions.StripOffsets = pixelDataWriter.StripOffsets;
                currentOptions.RowsPerStrip = pixelDataWriter.GetStripTable().GetRowsPerStrip();
                // Only these tags, plus the OJPEG pair below, are pushed into the directory built
                // before the pixels were written.
                var tagsToUpdate = new List<TiffDataType>
                {
                    currentOptions.GetTag(TiffTags.RowsPerStrip), currentOptions.GetTag(TiffTags.StripByteCounts),
                    currentOptions.GetTag(TiffTags.StripOffsets),
                };

                if (currentOptions.Compression == TiffCompressions.Ojpeg)
                {
                    // The JPEG header starts where the pixel data begins, and its length runs to
                    // the end of the first strip; for example a header at 208, a scan offset of
                    // 600 and 5000 raw bytes give StripOffsets[0] 808, a byte count of 4400 and a
                    // length of 808 − 208 + 4400 = 5000.
                    uint headerOffset = (uint)(ifdStartOffset + ifdSize);
                    TiffLongType headerTag = currentOptions.GetTag(TiffTags.JpegInerchangeFormat) as TiffLongType;
                    if (headerTag != null && headerTag.Values != null)
                    {
                        headerTag.Values[0] = headerOffset;
                    }

                    TiffLongType lengthTag = currentOptions.GetTag(TiffTags.JpegInterchangeFormatLength) as TiffLongType;
                    if (lengthTag != null && lengthTag.Values != null)
                    {
                        lengthTag.Values[0] = currentOptions.StripOffsets[0] - headerOffset + currentOptions.StripByteCounts[0];
                    }

                    tagsToUpdate.Add(headerTag);
                    tagsToUpdate.Add(lengthTag);
                }

                // The directory is written last, at the position remembered before the pixels,
                // under the writer's SyncRoot, which StripTable.Write also locks while it moves
                // Position.
                dir.AddTags(tagsToUpdate.ToArray());
                // Position just past the last written pixel byte, handed to the directory writer.
                uint dataEndOffset = pixelDataWriter.GetStripTable().GetBaseOffset();
                lock (writer.SyncRoot)
                {
                    writer.Position = ifdStartOffset;
                    dir.Write(writer, dataEndOffset, isFirst);
                }
            }
            finally
            {
                // The encoder is disposed even when encoding or directory writing throws.
                if (pixelDataWriter != null)
                {
                    pixelDataWriter.Dispose();
                }
            }
        }
        finally
        {
            if (currentOptions != null)
            {
                // Disposes only the private copy; the caller's original options are untouched.
                currentOptions.Dispose();
            }
        }
    }

    internal override void SetDataSource(DecoderOptions dataSource, bool keepOwnership)
    {
        // Once a source image is present, replacing the data source throws NotSupportedException.
        if (GetSourceImage() != null)
        {
            throw new NotSupportedException(StringTable.GetString(-933976944));
        }

        base.SetDataSource(dataSource, keepOwnership);
    }

    /// <summary>
    /// Sets an image palette. We should call it only for TIFF converted to indexed image.
    /// </summary>
    /// <param name="colorPalette">Color palette.</param>
    /// <returns>
    /// Flag of indexed image created.
    /// </returns>
    internal override bool TrySetColorPalette(IColorPalette colorPalette)
    {
        // The base class gets the first chance; the fallback sets the palette on the options only
        // when they already hold one, and otherwise returns false.
        bool isPaletteSet = base.TrySetColorPalette(colorPalette);
        if (isPaletteSet == false)
        {
            // Tries to create a TIFF image using given palette.
            isPaletteSet = GetTiffImage().Palette != null;
            if (isPaletteSet)
            {
                GetTiffImage().Palette = colorPalette;
            }
        }

        return isPaletteSet;
    }

    /// <summary>
    /// A method which releases all managed resources if any allocated
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // The options reference is dropped first, and a container copied by CloneImage is cleared
        // before the base class releases the rest.
        _tiffOptions = null;
        if (_isExtended)
        {
            TiffDataStreamContainer tiffImageContainer = this.DataStreamContainer as TiffDataStreamContainer;
            if (tiffImageContainer != null)
            {
                tiffImageContainer.ClearDataStreamSourceContainer();
            }
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// This method is ment to be overridden in subclasses to implement it specifics behavior when saving the instance data
    /// </summary>
    /// <param name="stream">Output stream for the image</param>
    protected override void SaveData(Stream stream)
    {
        VerifyNotDisposed();

        // Little-endian is the default; a TiffImage source keeps its own byte order.
        TiffByteOrder byteOrder = TiffByteOrder.LittleEndian;

        if (GetSourceImage() is TiffImage)
        {
            byteOrder = (GetSourceImage() as TiffImage).GetByteOrder();
        }

        // The output stream is wrapped in a StreamContainer that the finally block disposes.
        StreamContainer s = new StreamContainer(stream);
        try
        {
            TiffStreamWriter writer = TiffStreamWriterFactory.Create(s, byteOrder);

            // Always written as the first directory and over the full native bounds.
            WriteTiffData(
                this,
                writer,
                true,
                _tiffOptions,
                _exifData,
                XmpPacket,
                NativeBoundsNoScale);
        }
        finally
        {
            s.Dispose();
        }
    }

    /// <summary>
    /// Resamples the image to the new size.
    /// </summary>
    /// <param name="newWidth">The new width.</param>
    /// <param name="newHeight">The new height.</param>
    /// <param name="mode">The interpolation mode.</param>
    public override void Resample(int newWidth, int newHeight, InterpolationMode2 mode)
    {
        try
        {
            // The resample runs under SyncExclusiveOperation, and the outer finally calls
            // ReleaseSyncOperation after the lock is left, even on failure.
            lock (SyncExclusiveOperation)
            {
                try
                {
                    // A cached container resamples itself; otherwise the base InternalResample
                    // does the work.
                    if (CachedStreamContainer != null)
                    {
                        CachedStreamContainer.Resample(newWidth, newHeight, mode);
                    }
                    else
                    {
                        InternalResample(newWidth, newHeight, mode, false);
                    }

                    SetModified(true);
                }
                finally
                {
                    // Runs even when the resample throws, so a failed resample still leaves the
                    // image marked modified.
                    SetModified(true);
                }
            }
        }
        finally
        {
            this.ReleaseSyncOperation(true);
        }
    }

    /// <summary>
    /// Fills the image.
    /// </summary>
    /// <param name="angle">The angle.</param>
    /// <param name="resizeProportionally">If true then image should resized proportionally.</param>
    /// <param name="backgroundColor">The background color for blank filling.</param>
    public override void Fill(float angle, bool resizeProportionally, Color backgroundColor)
    {
        // Like Resample, this prefers the cached container, but it takes no lock and does not mark
        // the image modified.
        if (CachedStreamContainer != null)
        {
            CachedStreamContainer.Fill(angle, resizeProportionally, backgroundColor);
        }
        else
        {
            InternalFill(angle, resizeProportionally, backgroundColor, false);
        }
    }

    /// <summary>
    /// Crops the image.
    /// </summary>
    /// <param name="newBounds">The new bounds.</param>
    public override void Crop(Rectangle newBounds)
    {
        if (CachedStreamContainer != null)
        {
            // Same dispatch as Fill: the cached container crops itself, otherwise InternalCrop
            // handles it.
            CachedStreamContainer.Crop(newBounds);
        }
        else
        {
            InternalCrop(newBounds, false);
        }
    }

    /// <summary>
    /// This method changes image size with specified parameters
    /// </summary>
    /// <param name="width">new specified width</param>
    /// <param name="height">new specified height</param>
    protected override void ResizeHeightWidthDataStreamContainerSupport(int width, int height)
    {
        // Only the stored size and the modified flag change here; the pixel data itself is handled
        // by the container.
        _width = width;
        _height = height;
        SetModified(true);
    }

    private void Load(ImageLoader3 loader, EncodeContext options)
    {
        // The loader becomes the pixel source before its image is queried for size and raw data
        // settings.
        DataStreamContainer = loader;
        _tiffOptions = options;
        _width = loader.GetImage().Width;
        _height = loader.GetImage().Height;
        SetRawDataSettings(loader.GetImage().GetRawDataSettings());
        // Exif and XMP are taken over only when the loaded image is a TiffImage.
        TiffImage tiffImage = loader.GetImage() as TiffImage;
        if (tiffImage != null)
        {
            SetExifData(tiffImage.GetExifData());
            XmpPacket = tiffImage.XmpPacket;
        }
    }

    private static StripEncoder CreatePixelDataWriter(EncodeContext tiffOptions, uint dataOffset, TiffStreamWriter writer, int newWidth, int newHeight, DecoderOptions dataSource)
    {
        TiffCompressions compression = tiffOptions.Compression;

        // OJPEG needs the scan-offset handling in OjpegStripEncoder; every other compression uses
        // the plain encoder.
        switch (compression)
        {
            case TiffCompressions.Ojpeg:
                return new OjpegStripEncoder(tiffOptions, dataOffset, writer, newWidth, newHeight, dataSource);
            default:
                return new StripEncoder(tiffOptions, dataOffset, writer, newWidth, newHeight, dataSource);
        }
    }

    /// <summary>
    /// Pixel sink that encodes incoming ARGB or raw rows with a TiffDataEncoder and hands the bytes
    /// to a StripTable, which places them in the file and tracks the strips.
    /// </summary>
    private class StripEncoder : DisposableObject, IPixelSink
    {
        private readonly StripTable _stripTable;
        private TiffDataEncoder _encoder;
        private ColorSpaceInfo _region;

        public StripEncoder(EncodeContext options, uint initOffset, TiffStreamWriter baseWriter, int width, int height, DecoderOptions dataSource)
        {
            // The encoder is created first because its row count sets the strip table height; a
            // fill order of Lsb2Msb turns on byte swapping in the table.
            _encoder = TiffDataEncoder.Create(options, width, height, dataSource);
            uint rowsPerStrip = options.RowsPerStrip;
            _stripTable = StripTable.CreateStripTable(options, baseWriter, initOffset, (uint)_encoder.GetRowCount(), rowsPerStrip, _encoder.GetOptions().FillOrder == TiffFillOrders.Lsb2Msb);
        }

        public virtual uint[] StripOffsets
        {
            get { return _stripTable.GetStripOffsets(); }
        }

        public virtual uint[] StripByteCounts
        {
            get { return _stripTable.GetStripByteCounts(); }
        }

        public StripTable GetStripTable()
        {
            return _stripTable;
        }

        public ColorSpaceInfo GetRegion()
        {
            return _region;
        }

        public void SetRegion(ColorSpaceInfo region)
        {
            _region = region;
        }

        public void WritePixels(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            try
            {
                // The strip table is passed as the buffered writer, so encoded bytes go straight
                // to the output file; OutOfMemoryException is rethrown as FrameworkException with
                // the original as inner exception.
                _encoder.Encode(pixels, rectangle, (IBufferedWriter)_stripTable);
            }
            catch (OutOfMemoryException ex)
            {
                throw new FrameworkException(StringTable.GetString(-933782095), ex);
            }
        }

        public void WritePixels(Rectangle rectangle, byte[] pixels, ColorSpaceInfo colorSpace, Point start, Point end)
        {
            try
            {
                // Raw overload used by RegionWriter; the color space tells the encoder how to read
                // the bytes.
                _encoder.Encode(pixels, rectangle, (IBufferedWriter)_stripTable, colorSpace);
            }
            catch (OutOfMemoryException ex)
            {
                throw new FrameworkException(StringTable.GetString(-933782095), ex);
            }
        }

        protected override void ReleaseManagedResources()
        {
            // Releases the TiffDataEncoder; the strip table holds no resources of its own.
            _encoder.Dispose();
            _encoder = null;
            base.ReleaseManagedResources();
        }
    }

    /// <summary>
    /// Adapter from raw region callbacks to StripEncoder; it accepts only CMYK or CMYKA and throws
    /// NotSupportedException naming any other format.
    /// </summary>
    private sealed class RegionWriter : ClipRegion2
    {
        private readonly StripEncoder _encoder;
        private readonly ColorSpaceInfo _colorSpace;

        public RegionWriter(StripEncoder encoder, ColorSpaceInfo colorSpace)
        {
            _encoder = encoder;
            _colorSpace = colorSpace;
        }

        public void WritePixels(Rectangle rectangle, byte[] pixels, Point start, Point end)
        {
            // The overload without load options forwards null.
            WritePixels(rectangle, pixels, start, end, null);
        }

        public void WritePixels(Rectangle rectangle, byte[] pixels, Point start, Point end, LoadOptions loadOptions)
        {
            if (_colorSpace.Format == ColorFormatKind.Cmyk || _colorSpace.Format == ColorFormatKind.Cmyka)
            {
                _encoder.WritePixels(rectangle, pixels, _colorSpace, start, end);
            }
            else
            {
                throw new NotSupportedException(string.Format(StringTable.GetString(-933782141), _colorSpace.Format));
            }
        }
    }

    /// <summary>
    /// Strip table that also keeps a copy in memory of every byte written, so the OJPEG encoder can
    /// parse the JPEG stream afterwards; memory use grows with the encoded size.
    /// </summary>
    private sealed class BufferedJpegStripTable : StripTable, IBufferedWriter, IImageWriter
    {
        private readonly MemoryStream _dataOfOJpeg;

        public BufferedJpegStripTable(EncodeContext options, TiffStreamWriter baseWriter, uint initOffset, uint height, uint rowsPerStrip, bool needSwap)
            : base(options, baseWriter, initOffset, height, rowsPerStrip, needSwap)
        {
            _dataOfOJpeg = new MemoryStream();
        }

        internal Stream GetBuffer()
        {
            return _dataOfOJpeg;
        }

        /// <summary>
        /// Hides the base Write, but because this class lists IBufferedWriter again, calls made
        /// through that interface, as the encoder makes them, land here; base.Write may swap the
        /// buffer in place before it is copied.
        /// </summary>
        public new void Write(byte[] buffer, int lenght)
        {
            base.Write(buffer, lenght);
            _dataOfOJpeg.Write(buffer, 0, lenght);
        }
    }

    /// <summary>
    /// Moves the first strip's start forward by the start-of-scan position and shrinks its byte
    /// count by the same amount, so the strip begins at scan data while the JPEG interchange tags
    /// cover the header.
    /// </summary>
    private sealed class OjpegStripEncoder : StripEncoder
    {
        private bool _offsetFound;
        private int _scanOffset;

        public OjpegStripEncoder(EncodeContext options, uint initOffset, TiffStreamWriter baseWriter, int width, int height, DecoderOptions dataSource)
            : base(options, initOffset, baseWriter, width, height, dataSource)
        {
            _offsetFound = false;
            _scanOffset = -1;
        }

        public override uint[] StripOffsets
        {
            get
            {
                // The table's array is copied so that repeated reads do not shift the stored
                // offsets more than once.
                uint[] offsets = new uint[GetStripTable().GetStripOffsets().Length];
                Array.Copy(GetStripTable().GetStripOffsets(), 0, offsets, 0, offsets.Length);
                offsets[0] += (uint)GetScanOffset();
                return offsets;
            }
        }

        public override uint[] StripByteCounts
        {
            get
            {
                uint[] byteCounts = new uint[GetStripTable().GetStripByteCounts().Length];
                Array.Copy(GetStripTable().GetStripByteCounts(), 0, byteCounts, 0, byteCounts.Length);
                // The byte count shrinks by exactly the amount the offset grew, so the strip still
                // ends at the same byte.
                byteCounts[0] -= (uint)GetScanOffset();
                return byteCounts;
            }
        }

        private int GetScanOffset()
        {
            // The result is cached only after a start-of-scan marker is found; until then every
            // call parses the buffer again, and _scanOffset stays -1.
            if (!_offsetFound)
            {
                try
                {
                    BufferedJpegStripTable stripTable = GetStripTable() as BufferedJpegStripTable;
                    if (stripTable != null)
                    {
                        JpegMarkerReader reader = new JpegMarkerReader();
                        // The buffer is rewound because writing left its position at the end.
                        stripTable.GetBuffer().Position = 0L;
                        StreamContainer container = null;
                        try
                        {
                            container = new StreamContainer(stripTable.GetBuffer());
                            JpegImage jpegImage = (JpegImage)reader.Load(container, null);
                            try
                            {
                                Dictionary<JpegMarker, List<int>> markers = reader.GetMarkers();
                                // The first SOS marker's position in the buffered stream is the
                                // byte offset of scan data inside strip 0.
                                List<int> positions = JpegMarkerReader.FindMarkerPositions(JpegMarker.SOS, markers);
                                if (positions != null && positions.Count != 0)
                                {
                                    _scanOffset = positions[0];
                                    _offsetFound = true;
                                }
                            }
                            finally
                            {
                                if (jpegImage != null)
                                {
                                    ((IDisposable)jpegImage).Dispose();
                                }
                            }
                        }
                        finally
                        {
                            // The container is handed back to the shared StreamPool rather than
                            // disposed here.
                            StreamPool pool = StreamPool.GetInstance();
                            pool.Release(container);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any parsing failure is rethrown as FrameworkException with the cause as
                    // inner exception.
                    throw new FrameworkException(StringTable.GetString(-933782456), ex);
                }
            }

            return _scanOffset;
        }
    }

    /// <summary>
    /// Writes encoded bytes one after another to the shared writer starting at the initial offset,
    /// and records each strip's offset and byte count as rows are advanced.
    /// </summary>
    private class StripTable : IBufferedWriter, IImageWriter
    {
        private readonly bool _nedeSwap;
        private readonly TiffStreamWriter _baseWriter;
        private readonly uint _stripHeigth;
        private readonly uint[] _offsets;
        private readonly uint[] _byteCounts;
        private readonly uint _rowsPerStrip;
        private uint _position;
        private uint _lineCounter;
        private uint _offsetsCounter;
        private uint _lineLenght;

        public StripTable(EncodeContext options, TiffStreamWriter baseWriter, uint initOffset, uint height, uint rowsPerStrip, bool needSwap)
        {
            _nedeSwap = needSwap;
            _baseWriter = baseWriter;
            _position = initOffset;
            // A RowsPerStrip of 0 means one strip covering the whole height.
            uint stripHeigth = rowsPerStrip;
            if (stripHeigth == 0)
            {
                stripHeigth = height;
            }

            _stripHeigth = stripHeigth;
            // Strip count is rounded up: height 100 with 32 rows per strip gives 3 plus 1 for the
            // remainder, so 4; separate planar layout multiplies by samples per pixel, for example
            // 4 × 3 = 12.
            uint count = height / stripHeigth;
            if (height % stripHeigth != 0)
            {
                count++;
            }

            count = options.PlanarConfig == TiffPlanarConfigs.Contiguous ? count : count * options.SamplesPerPixel;
            _offsets = new uint[count];
            _byteCounts = new uint[count];
            // Only the first offset is known up front; each later one is filled in when the
            // previous strip closes.
            _offsets[0] = initOffset;
            // This field holds the total height, so the modulo test in AdvanceRow also closes a
            // strip at the last row; with height 100 and 32 rows per strip, strips close at rows
            // 32, 64, 96 and 100.
            _rowsPerStrip = height;
        }

        public uint[] GetStripOffsets()
        {
            return _offsets;
        }

        public uint[] GetStripByteCounts()
        {
            return _byteCounts;
        }

        public uint GetRowsPerStrip()
        {
            // Returns the effective strip height, which is the image height when 0 was requested.
            return _stripHeigth;
        }

        public uint GetBaseOffset()
        {
            // After writing this is the offset just past the last byte, which WriteTiffData passes
            // on to the directory.
            return _position;
        }

        internal static StripTable CreateStripTable(EncodeContext options, TiffStreamWriter baseWriter, uint initOffset, uint height, uint rowsPerStrip, bool needSwap)
        {
            TiffCompressions compression = options.Compression;
            // OJPEG gets the buffering table that the scan-offset search needs.
            if (compression == TiffCompressions.Ojpeg)
            {
                return new BufferedJpegStripTable(options, baseWriter, initOffset, height, rowsPerStrip, needSwap);
            }

            return new StripTable(options, baseWriter, initOffset, height, rowsPerStrip, needSwap);
        }

        public void Write(byte[] buffer, int lenght)
        {
            // The swap changes the caller's buffer in place before it is written.
            if (_nedeSwap)
            {
                DataExchange.SwapBigEndianData(buffer, 0, lenght);
            }

            // Each write sets Position itself under SyncRoot, because the same writer is also
            // repositioned for the directory.
            lock (_baseWriter.SyncRoot)
            {
                _baseWriter.Position = _position;
                _baseWriter.Write(buffer, 0, lenght);
            }

            // The file position and the current strip's length grow by the bytes just written.
            _position += (uint)lenght;
            _lineLenght += (uint)lenght;
        }

        public void AdvanceRow()
        {
            _lineCounter++;
            // A strip closes when the row count reaches a strip boundary or the image height; its
            // length is stored and the next strip's offset is set to the current position.
            if ((_lineCounter % _stripHeigth == 0) || (_lineCounter % _rowsPerStrip == 0))
            {
                _byteCounts[_offsetsCounter++] = _lineLenght;
                // No next offset is stored after the last strip, since the array has no slot left.
                if (_offsetsCounter < _offsets.Length)
                {
                    _offsets[_offsetsCounter] = _position;
                }

                _lineLenght = 0;
            }
        }

        public void AdvanceRows(int numberOfLines)
        {
            // Several rows are added at once and the boundary test runs only once, on the new
            // total.
            _lineCounter += (uint)numberOfLines;
            if ((_lineCounter % _stripHeigth == 0) || (_lineCounter % _rowsPerStrip == 0))
            {
                _byteCounts[_offsetsCounter++] = _lineLenght;
                if (_offsetsCounter < _offsets.Length)
                {
                    _offsets[_offsetsCounter] = _position;
                }

                _lineLenght = 0;
            }
        }
    }
}
