internal sealed partial class TiffRasterImage : CachedImage3
{
    /// <summary>
    /// Wraps the stream in an ImageProxy. InitializeFromProxy then takes the page's size and
    /// palette from the proxied image, and also its EXIF data and image block when that image is a
    /// TiffImage.
    /// </summary>
    public TiffRasterImage(System.IO.Stream stream, TiffImageOptions options) : this(options)
    {
        if (options == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923765394));
        }
        InitializeFromProxy(new ImageProxy(stream), options);
    }

    /// <summary>
    /// Same path as the stream constructor, with the proxy opened from a file path.
    /// </summary>
    public TiffRasterImage(string path, TiffImageOptions options) : this(options)
    {
        if (options == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923765389));
        }
        InitializeFromProxy(new ImageProxy(path), options);
    }

    /// <summary>
    /// Same path as the stream constructor, with an existing RasterCanvas wrapped in the proxy.
    /// </summary>
    public TiffRasterImage(RasterCanvas canvas, TiffImageOptions options) : this(options)
    {
        if (options == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923765384));
        }
        InitializeFromProxy(new ImageProxy(canvas), options);
    }

    /// <summary>
    /// Sets the directory and size but no data source. CopyWithDirectory and CloneImage fill such a
    /// page by drawing the source into it through an OffsetRenderer.
    /// </summary>
    public TiffRasterImage(TiffImageOptions options, int imageWidth, int imageHeight) : this(options)
    {
        if (options == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923765427));
        }
        directory = options;
        width = imageWidth;
        height = imageHeight;
    }

    /// <summary>
    /// Reached through Create. A null boundsHandler leaves the page without a data source, as with
    /// the public size-based constructor.
    /// </summary>
    internal TiffRasterImage(TiffImageOptions options, int imageWidth, int imageHeight, IBoundsHandler boundsHandler) : this(options)
    {
        if (options == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923765422));
        }
        directory = options;
        width = imageWidth;
        height = imageHeight;
        if (boundsHandler != null)
        {
            SetDataSource(boundsHandler);
        }
    }

    /// <summary>
    /// Shared setup that every public and internal constructor runs first. It turns autosave off
    /// and installs an ImageOperationHandler over this page as the inner image, which ApplyResize,
    /// AdjustBrightness and FillRect delegate to. It also builds the Photoshop-resource accessor
    /// over options, which GetTags and SetTags use.
    /// </summary>
    private TiffRasterImage(TiffImageOptions options)
    {
        SetAutoSaved(false);
        SetInnerImage(new ImageOperationHandler(this));
        tagList = new TiffPhotoshopAccessor(options);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ZenviNor.Color GetBackgroundColor()
    {
        // The background colour is kept in the TIFF directory, so it travels with the tags when
        // the page is written. GetDirectory fails once the page is disposed.
        return GetDirectory().GetBackgroundColor();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetBackgroundColor(ZenviNor.Color color)
    {
        GetDirectory().SetBackgroundColor(color);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsMultiPage2()
    {
        // True only when the directory reports an alpha channel and an alpha storage other than
        // Unspecified. WriteTiffImage tests this on the canvas. When the output's alpha storage is
        // Unspecified, it then adds an AlphaBlendingFilter.
        if (GetDirectory().HasAlphaChannel())
        {
            return GetDirectory().GetAlphaStorage() != ZenviNor.FileFormats.Tiff.Enums.TiffAlphaStorage.Unspecified;
        }
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool HasBackgroundColor()
    {
        // True only for associated (premultiplied) alpha. WriteTiffImage uses it to insert a
        // ColorIndexRemapper between the canvas and the strip writer.
        if (GetDirectory().HasAlphaChannel())
        {
            return GetDirectory().GetAlphaStorage() == ZenviNor.FileFormats.Tiff.Enums.TiffAlphaStorage.Associated;
        }
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetHasBackgroundColor(bool value)
    {
        // Only the modified field is set. The directory's alpha tags are left as they are.
        modified = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ReportDocument GetImageBlock()
    {
        // The image block is serialized by WriteTiffImage into the XmlPacket tag, unless the
        // directory carries its own XMP packet, which takes precedence.
        return xmpPacket;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetImageBlock(ReportDocument value)
    {
        xmpPacket = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Depth()
    {
        // The bit depth comes from the directory's bits-per-pixel value, not from any decoded
        // pixel data.
        VerifyNotDisposed();
        return GetDirectory().GetBitsPerPixel();
    }

    public TiffImageOptions GetDirectory()
    {
        // ReleaseManagedResources clears the directory. The check here makes later use throw
        // instead of returning null.
        VerifyNotDisposed();
        return directory;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiY()
    {
        // Returns the stored height field. NotifyResized and the constructors keep this field
        // current, and AlignResolutions uses it as the row count to scale.
        return height;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiX()
    {
        // Returns the stored width field, which is kept current in the same way as the height.
        return width;
    }

    public ZenviNor.Exif.ExifData GetExif()
    {
        return exifData;
    }

    public void SetExif(ZenviNor.Exif.ExifData exif)
    {
        exifData = exif;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override double GetHorizontalResolution()
    {
        // The value is read from the XResolution rational as a double, so 300/1 gives 300.0. The
        // base value is used when the directory is null, as after disposal, or when the tag is
        // absent.
        ZenviNor.FileFormats.Tiff.TiffRational tiffRational = null;
        if (directory != null)
        {
            tiffRational = directory.GetXresolution();
        }
        if (tiffRational != null)
        {
            return tiffRational.ValueD;
        }
        return base.GetHorizontalResolution();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetHorizontalResolution(double value)
    {
        if (directory != null)
        {
            // The double is stored as a rational produced by ApproximateFraction. The base setter
            // is used only when there is no directory.
            directory.SetXresolution(ZenviNor.FileFormats.Tiff.TiffRational.ApproximateFraction(value));
        }
        else
        {
            base.SetHorizontalResolution(value);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override double GetVerticalResolution()
    {
        // Mirrors GetHorizontalResolution, reading the YResolution tag instead.
        ZenviNor.FileFormats.Tiff.TiffRational tiffRational = null;
        if (directory != null)
        {
            tiffRational = directory.GetYresolution();
        }
        if (tiffRational != null)
        {
            return tiffRational.ValueD;
        }
        return base.GetVerticalResolution();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetVerticalResolution(double value)
    {
        if (directory != null)
        {
            // Mirrors SetHorizontalResolution, writing the YResolution tag instead.
            directory.SetYresolution(ZenviNor.FileFormats.Tiff.TiffRational.ApproximateFraction(value));
        }
        else
        {
            base.SetVerticalResolution(value);
        }
    }

    public System.Collections.Generic.List<NamedRecord4> GetTags()
    {
        // Reads the Photoshop resources through the accessor created in the private constructor
        // over the options.
        return tagList.GetPhotoshopResources();
    }

    public void SetTags(System.Collections.Generic.List<NamedRecord4> resources)
    {
        tagList.SetPhotoshopResources(resources);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override CacheNode GetMemoryStrategy()
    {
        // When the page has an owner, the owner's strategy is returned so the page uses it.
        // SetMemoryStrategy refuses changes in that case.
        if (GetOwner() != null)
        {
            return GetOwner().GetMemoryStrategy();
        }
        return base.GetMemoryStrategy();
    }

    public override ImageBase CreateDefaultSource()
    {
        // The directory doubles as the default source object.
        return GetDirectory();
    }

    public void AlignResolutions()
    {
        // Only the first rational of each tag is used. Nothing changes unless both XResolution and
        // YResolution are present.
        ZenviNor.FileFormats.Tiff.TiffDataType tiffDataType = GetDirectory().FindTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.Xresolution);
        ZenviNor.FileFormats.Tiff.TiffDataType tiffDataType2 = GetDirectory().FindTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.Yresolution);
        if (tiffDataType != null && tiffDataType2 != null)
        {
            ZenviNor.FileFormats.Tiff.TiffRational tiffRational = ((ZenviNor.FileFormats.Tiff.TiffRational[])tiffDataType.Value)[0];
            ZenviNor.FileFormats.Tiff.TiffRational tiffRational2 = ((ZenviNor.FileFormats.Tiff.TiffRational[])tiffDataType2.Value)[0];
            // The fractions are compared field by field, not by value. Comparing 600/2 with 300/1
            // therefore takes the else branch with a ratio of 1.0. The width stays the same, and X
            // only takes Y's fraction.
            if (tiffRational.Nominator != tiffRational2.Nominator || tiffRational.Denominator != tiffRational2.Denominator)
            {
                // The axis with the lower resolution is resampled up to match the higher one. With
                // X at 300/1, Y at 150/1 and a height of 100, num is 2.0: the image is resized to
                // a height of 200 and YResolution becomes 300/1.
                if (tiffRational.Value > tiffRational2.Value)
                {
                    double num = tiffRational.ValueD / tiffRational2.ValueD;
                    // The cast truncates. A height of 101 times 1.5 gives 151.5, which becomes
                    // 151.
                    int newHeight = (int)((double)GetDpiY() * num);
                    Resize(GetDpiX(), newHeight, ImageTransform.LanczosResample);
                    ((ZenviNor.FileFormats.Tiff.TiffRational[])tiffDataType2.Value)[0] = new ZenviNor.FileFormats.Tiff.TiffRational(tiffRational.Nominator, tiffRational.Denominator);
                }
                else
                {
                    double num2 = tiffRational2.ValueD / tiffRational.ValueD;
                    int newWidth = (int)((double)GetDpiX() * num2);
                    Resize(newWidth, GetDpiY(), ImageTransform.LanczosResample);
                    ((ZenviNor.FileFormats.Tiff.TiffRational[])tiffDataType.Value)[0] = new ZenviNor.FileFormats.Tiff.TiffRational(tiffRational2.Nominator, tiffRational2.Denominator);
                }
                // Marks the cache for clearing, because both the pixels and the tag values have
                // changed.
                SetCacheEnabled(markForClearCache: true);
            }
        }
    }

    public static TiffRasterImage CloneImage(TiffRasterImage source)
    {
        if (source == null)
        {
            // Copies the directory into new options, keeps the same size, and shares the source's
            // memory strategy. Pixel data then comes from one of three paths, chosen below.
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923765465));
        }
        TiffRasterImage copy = new TiffRasterImage(new TiffImageOptions(source.directory), source.width, source.height);
        // Null when the data source is not a TiffPageWriter. The code then shares the other source
        // or redraws the pixels.
        TiffPageWriter pageWriter = source.GetDataSource() as TiffPageWriter;
        copy.SetMemoryStrategy(source.GetMemoryStrategy(), false);
        if (pageWriter != null)
        {
            TiffPageWriter pageWriterCopy = pageWriter.Clone() as TiffPageWriter;
            // The cloned writer is rebound to the copy and owned by it. Through ownsChain,
            // ReleaseManagedResources calls ReleaseContext on it when the copy is disposed.
            pageWriterCopy.SetLineFormat(copy);
            copy.SetDataSource(pageWriterCopy);
            copy.ownsChain = true;
        }
        else if (source.GetDataSource() != null)
        {
            // The data source is shared by reference and ownsChain stays false. Disposing the copy
            // therefore does not release it.
            copy.SetDataSource(source.GetDataSource());
        }
        else
        {
            // With no data source at all, the pixels are drawn from the source into the copy.
            source.Draw(source.GetBounds(), new OffsetRenderer(copy));
        }
        if (source.GetImageBlock() != null)
        {
            // The image block is cloned, so edits to the copy's XMP do not reach the source.
            copy.SetImageBlock(source.GetImageBlock().Clone());
        }
        return copy;
    }

    public static TiffRasterImage CopyWithDirectory(TiffRasterImage source, TiffImageOptions options)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923765460));
        }
        if (options == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923765455));
        }
        // The caller's options object becomes the new page's directory as given. The pixels are
        // always redrawn from the source, whatever data source it has.
        TiffRasterImage copy = new TiffRasterImage(options, source.width, source.height);
        copy.SetMemoryStrategy(source.GetMemoryStrategy(), false);
        source.Draw(source.GetBounds(), new OffsetRenderer(copy));
        return copy;
    }

    internal void RefreshOwnerDirectory()
    {
        // Gives the page writer a fresh copy of the current directory, so it sees tag changes made
        // on this page. It does nothing when the data source is not a TiffPageWriter.
        TiffPageWriter pageWriter = GetDataSource() as TiffPageWriter;
        if (pageWriter != null)
        {
            pageWriter.SetSourceInfo(new TiffImageOptions(GetDirectory()));
        }
    }

    internal static TiffRasterImage Create(TiffImageOptions options, int width, int height, IBoundsHandler boundsHandler)
    {
        return new TiffRasterImage(options, width, height, boundsHandler);
    }

    internal static void WriteTiffImage(RasterCanvas canvas, ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamWriter writer, bool mark, TiffImageOptions tiff, ZenviNor.Exif.ExifData exifData, ReportDocument xmpBlock, ZenviNor.Rectangle bounds)
    {
        // Writes one image directory and its strip data at the writer's current position. The
        // directory is built first only to learn its size. Pixel data is encoded directly after
        // it, at position plus directory size. The strip tags are then patched, and the directory
        // is written back at the saved position.
        TiffImageOptions sourceOptions = tiff;
        // The caller's options are copied under a lock on that object. Every later edit goes to
        // the private copy, which the finally block disposes.
        lock (sourceOptions)
        {
            tiff = new TiffImageOptions(sourceOptions);
        }
        try
        {
            // Validates the options before any byte is written.
            tiff.Check();
            if (bounds.IsEmpty)
            {
                // Empty bounds mean the whole canvas is written.
                bounds = canvas.GetBounds();
            }
            tiff.SetImageWidth((uint)bounds.Width);
            tiff.SetImageLength((uint)bounds.Height);
            // uint.MaxValue means a single strip, so it is replaced by the height. With 480 rows,
            // RowsPerStrip becomes 480.
            tiff.SetRowsPerStrip((tiff.GetRowsPerStrip() == uint.MaxValue) ? ((uint)bounds.Height) : tiff.GetRowsPerStrip());
            // JPEG output is written as one strip. YCbCr gets 2×2 subsampling unless the tag is
            // already set, and other photometrics get 1×1. Contiguous planar configuration is the
            // default.
            if (tiff.GetCompression() == ZenviNor.FileFormats.Tiff.Enums.TiffCompressions.Jpeg)
            {
                tiff.SetRowsPerStrip((uint)bounds.Height);
                if (tiff.GetPhotometric() == ZenviNor.FileFormats.Tiff.Enums.TiffPhotometrics.Ycbcr)
                {
                    if (!tiff.HasTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.YcbcrSubSampling))
                    {
                        tiff.SetYcbcrSubSampling(new ushort[2] { 2, 2 });
                    }
                }
                else if (!tiff.HasTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.YcbcrSubSampling))
                {
                    tiff.SetYcbcrSubSampling(new ushort[2] { 1, 1 });
                }
                if (!tiff.HasTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.PlanarConfig))
                {
                    tiff.SetPlanarConfig(ZenviNor.FileFormats.Tiff.Enums.TiffPlanarConfigs.Contiguous);
                }
            }
            // OJPEG output is also one strip. Single-value JPEGInterchangeFormat and length tags
            // are added as zero placeholders, so the directory size counts them. Their real values
            // are patched after encoding.
            if (tiff.GetCompression() == ZenviNor.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg)
            {
                tiff.SetRowsPerStrip((uint)bounds.Height);
                ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffLongType formatTag = new ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffLongType(ZenviNor.FileFormats.Tiff.Enums.TiffTags.JpegInerchangeFormat);
                formatTag.Values = new uint[1];
                tiff.AddTag(formatTag);
                ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffLongType lengthTag = new ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffLongType(ZenviNor.FileFormats.Tiff.Enums.TiffTags.JpegInterchangeFormatLength);
                lengthTag.Values = new uint[1];
                tiff.AddTag(lengthTag);
            }
            // Non-JPEG YCbCr output gets the same 2×2 default when no subsampling tag is present.
            if (tiff.GetPhotometric() == ZenviNor.FileFormats.Tiff.Enums.TiffPhotometrics.Ycbcr && !tiff.HasTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.YcbcrSubSampling))
            {
                tiff.SetYcbcrSubSampling(new ushort[2] { 2, 2 });
            }
            // One-entry placeholder strip tables let the directory be sized now. The real tables
            // come from the strip layout after encoding.
            tiff.SetStripByteCounts(new uint[1]);
            tiff.SetStripOffsets(new uint[1]);
            // Makes sure the tag exists so the size counts it. uint.MaxValue yields one strip in
            // StripLayout, since rows divided by it is 0 with a nonzero remainder.
            if (!tiff.HasTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.RowsPerStrip))
            {
                tiff.SetRowsPerStrip(uint.MaxValue);
            }
            // The tag writer regenerates tags from the frame built over the canvas and bounds. The
            // frame's non-EXIF tag list then replaces the option tags.
            ITiffTagSource tagSource = TiffHandlerFactory.CreateHandler(tiff);
            TiffFrameBase frame = CanvasFactory.Create(tiff, canvas, bounds);
            TiffTagWriter tagWriter = new TiffTagWriter(frame, tagSource, deviceIndependent: true);
            tagWriter.WriteTags(tiff);
            tiff.SetTags(frame.GetTagList(forExifData: false).ToArray());
            ZenviNor.FileFormats.Tiff.TiffDataType[] exifTags = null;
            ZenviNor.FileFormats.Tiff.TiffDataType[] gpsTags = null;
            // EXIF and GPS tags stay null without exifData. Otherwise they are passed to
            // TiffDirectory separately from the main tags.
            if (exifData != null)
            {
                exifTags = exifData.ExifTags;
                gpsTags = exifData.GPSTags;
            }
            ZenviNor.FileFormats.Tiff.TiffDataType[] xmpTags = null;
            // A packet held by the directory overrides the xmpBlock argument.
            if (tiff.GetXmpPacket() != null)
            {
                xmpBlock = tiff.GetXmpPacket().Clone();
            }
            if (xmpBlock != null)
            {
                // The XMP text is stored as UTF-8 bytes in an undefined-type XmlPacket tag.
                ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffUndefinedType tiffUndefinedType = new ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffUndefinedType(ZenviNor.FileFormats.Tiff.Enums.TiffTags.XmlPacket);
                string s = xmpBlock.ToString();
                byte[] data = System.Text.Encoding.UTF8.GetBytes(s);
                tiffUndefinedType.Data = data;
                xmpTags = new ZenviNor.FileFormats.Tiff.TiffDataType[1] { tiffUndefinedType };
            }
            // This directory is the one finally written. Only its strip, rows-per-strip and OJPEG
            // tags are replaced later.
            TiffDirectory tiffDirectory = new TiffDirectory(tiff.GetTags(), exifTags, gpsTags, xmpTags, tiff.GetPreserveIfdOrder());
            long position = writer.Position;
            long directorySize = tiffDirectory.GetDirectorySize();
            // Strip data starts right after the directory. The uint cast limits offsets to 32
            // bits, the classic TIFF offset size.
            using (TiffRasterImage.CodecStripWriter stripWriter = CreateStripWriter(tiff, (uint)(position + directorySize), writer, bounds.Width, bounds.Height, canvas.GetMemoryStrategy()))
            {
                // When the bounds do not overlap the canvas, drawing is skipped, but FlushPending
                // still runs.
                ZenviNor.Rectangle drawArea = ZenviNor.Rectangle.Intersect(bounds, canvas.GetBounds());
                using (ClippedImageLayer layer = new ClippedImageLayer(canvas, bounds, stripWriter, canvas.GetPalette(), disposeProgressEvents: true))
                {
                    if (drawArea.Width > 0 && drawArea.Height > 0)
                    {
                        bool cmykRendered = false;
                        // This is a CMYK shortcut. An empty, autosaved canvas with Separated
                        // output and one of the two CMYK default options is rendered as raw CMYK
                        // bytes through PixelBlockWriter, instead of as ARGB pixels.
                        if (canvas.GetIsEmpty() && canvas.IsAutoSaved() && tiff.GetPhotometric() == ZenviNor.FileFormats.Tiff.Enums.TiffPhotometrics.Separated && canvas.GetDefaultOptions() != null)
                        {
                            if (canvas.GetDefaultOptions() == ColorValue.GetAlternateCmyk() || canvas.GetDefaultOptions() == ColorValue.GetCmykDefault())
                            {
                                RenderOptions6 renderOptions = new RenderOptions6();
                                renderOptions.SetExportSettings(ColorValue.GetCmykDefault());
                                // The channel count is the component count times the width. For
                                // example, 4 components and a width of 100 give 400.
                                renderOptions.SetChannelCount(renderOptions.GetExportSettings().GetComponentCount() * canvas.GetDpiX());
                                TiffRasterImage.PixelBlockWriter blockWriter = new TiffRasterImage.PixelBlockWriter(stripWriter, renderOptions);
                                canvas.Render(canvas.GetBounds(), renderOptions, blockWriter);
                                cmykRendered = true;
                            }
                        }
                        if (!cmykRendered)
                        {
                            // This is the ARGB path. Filters wrap the clipped layer, so the canvas
                            // draws into the outermost one and pixels pass inward to the strip
                            // writer.
                            IRegionFiller filler = layer;
                            if (canvas.HasBackgroundColor())
                            {
                                filler = new ColorIndexRemapper(canvas.GetBackgroundColor2().ToArgb(), canvas.GetBackgroundColor().ToArgb(), filler);
                            }
                            if (canvas.IsMultiPage2() && tiff.GetAlphaStorage() == ZenviNor.FileFormats.Tiff.Enums.TiffAlphaStorage.Unspecified)
                            {
                                // Source alpha is blended onto the output's background colour,
                                // because the output declares no alpha storage.
                                filler = new AlphaBlendingFilter(tiff.GetBackgroundColor().ToArgb(), filler);
                            }
                            canvas.Draw(drawArea, filler);
                        }
                    }
                    // Pushes any rows still buffered into the strip writer before the strip tables
                    // are read.
                    layer.FlushPending();
                }
                // For OJPEG, these properties return adjusted copies, shifted past the JPEG
                // header.
                tiff.SetStripByteCounts(stripWriter.StripByteCounts);
                tiff.SetStripOffsets(stripWriter.StripOffsets);
                tiff.SetRowsPerStrip(stripWriter.GetStripLayout().GetRowsPerStrip());
                System.Collections.Generic.List<ZenviNor.FileFormats.Tiff.TiffDataType> list = new System.Collections.Generic.List<ZenviNor.FileFormats.Tiff.TiffDataType>
                {
                    tiff.FindTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.RowsPerStrip),
                    tiff.FindTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.StripByteCounts),
                    tiff.FindTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.StripOffsets)
                };
                // JPEGInterchangeFormat points at the start of the data, right after the
                // directory. The length runs from there to the end of the first strip. With a
                // start of 1000, a strip offset of 1600 and a count of 5000, the length is 5600.
                if (tiff.GetCompression() == ZenviNor.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg)
                {
                    uint jpegStart = (uint)(position + directorySize);
                    ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffLongType formatTag = tiff.FindTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.JpegInerchangeFormat) as ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffLongType;
                    if (formatTag != null && formatTag.Values != null)
                    {
                        formatTag.Values[0] = jpegStart;
                    }
                    ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffLongType lengthTag = tiff.FindTag(ZenviNor.FileFormats.Tiff.Enums.TiffTags.JpegInterchangeFormatLength) as ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffLongType;
                    if (lengthTag != null && lengthTag.Values != null)
                    {
                        lengthTag.Values[0] = tiff.GetStripOffsets()[0] - jpegStart + tiff.GetStripByteCounts()[0];
                    }
                    list.Add(formatTag);
                    list.Add(lengthTag);
                }
                // Swaps the encoded values into the directory measured earlier.
                tiffDirectory.ReplaceTags(list.ToArray());
                // The offset just past the last strip byte, passed to WriteDirectory along with
                // mark.
                uint dataEnd = stripWriter.GetStripLayout().GetCurrentOffset();
                // StripLayout.WriteBytes seeks under the same SyncRoot, so the seek back to the
                // directory start and the directory write cannot interleave with strip writes.
                lock (writer.SyncRoot)
                {
                    writer.Position = position;
                    tiffDirectory.WriteDirectory(writer, dataEnd, mark);
                }
            }
        }
        finally
        {
            if (tiff != null)
            {
                tiff.Dispose();
            }
        }
    }

    internal override void SetMemoryStrategy(CacheNode engineSettings, bool disposeCurrentEngine)
    {
        // A page with an owner follows the owner's strategy through GetMemoryStrategy, so changing
        // it here is refused.
        if (GetOwner() != null)
        {
            throw new System.NotSupportedException(ResourceStrings2.GetString(-923691682));
        }
        base.SetMemoryStrategy(engineSettings, disposeCurrentEngine);
    }

    internal override ZenviNor.IColorPalette GetPalette2()
    {
        // The directory palette is used only when the base has none. Otherwise this returns the
        // base palette.
        if (base.GetPalette2() == null && GetDirectory() != null)
        {
            return GetDirectory().GetColorPalette();
        }
        return base.GetPalette2();
    }

    internal override bool ApplyPalette(ZenviNor.IColorPalette palette)
    {
        // If the base refuses the palette, it is stored in the directory, but only when the
        // directory already has one. The return value reports whether either path took the
        // palette.
        bool result = base.ApplyPalette(palette);
        if (!result)
        {
            result = GetDirectory().GetColorPalette() != null;
            if (result)
            {
                GetDirectory().SetColorPalette(palette);
            }
        }
        return result;
    }

    protected override void ReleaseManagedResources()
    {
        // Clears the directory first, so GetDirectory and Depth throw from now on.
        directory = null;
        // Only a page writer cloned by CloneImage is released. A shared source is left alone.
        if (ownsChain)
        {
            if (GetDataSource() is TiffPageWriter pageWriter)
            {
                pageWriter.ReleaseContext();
            }
        }
        base.ReleaseManagedResources();
    }

    protected override void SaveData(System.IO.Stream tempStream)
    {
        VerifyNotDisposed();
        // Little-endian is used unless the owner is a TiffImage, whose byte order then applies.
        ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder byteOrder = ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
        if (GetOwner() is TiffImage)
        {
            byteOrder = (GetOwner() as TiffImage).GetByteOrder();
        }
        using (ZenviNor.StreamContainer steam = new ZenviNor.StreamContainer(tempStream))
        {
            ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamWriter streamWriter = TiffStreamFactory.CreateWriter(steam, byteOrder);
            // Writes the page's own directory, EXIF data and image block over its full bounds,
            // with mark set.
            WriteTiffImage(this, streamWriter, true, directory, exifData, GetImageBlock(), GetBounds());
        }
    }

    public override void ApplyResize(int newWidth, int newHeight, ImageTransform interpolationType)
    {
        try
        {
            // Runs under the exclusive-operation lock. The finally blocks mark the cache for
            // clearing even when resizing throws, and always release the sync operation.
            lock (SyncExclusiveOperation)
            {
                try
                {
                    // Delegates to the ImageOperationHandler set in the constructor when there is
                    // one. Otherwise DrawRegion does the work on this image.
                    if (GetInnerImage() != null)
                    {
                        GetInnerImage().ApplyResize(newWidth, newHeight, interpolationType);
                    }
                    else
                    {
                        DrawRegion(newWidth, newHeight, interpolationType, onlyThisImage: false);
                    }
                    SetCacheEnabled(markForClearCache: true);
                }
                finally
                {
                    SetCacheEnabled(markForClearCache: true);
                }
            }
        }
        finally
        {
            ReleaseSyncOperation(checkInterruptionLock: true);
        }
    }

    public override void AdjustBrightness(float strokeWidth, bool sor, ZenviNor.Color fillColor)
    {
        // The arguments are forwarded unchanged to the inner image's Fill, or to
        // DrawStrokeInternal when there is no inner image.
        if (GetInnerImage() != null)
        {
            GetInnerImage().Fill(strokeWidth, sor, fillColor);
        }
        else
        {
            DrawStrokeInternal(strokeWidth, sor, fillColor, onlyThisImage: false);
        }
    }

    public override void FillRect(ZenviNor.Rectangle rectangle)
    {
        // Forwards the rectangle to the inner image's Crop, or to CropInternal when there is no
        // inner image.
        if (GetInnerImage() != null)
        {
            GetInnerImage().Crop(rectangle);
        }
        else
        {
            CropInternal(rectangle, onlyThisImage: false);
        }
    }

    protected override void NotifyResized(int newWidth, int newHeight)
    {
        // Keeps the size fields in step, so GetDpiX and GetDpiY report the new size after
        // AlignResolutions or ApplyResize.
        width = newWidth;
        height = newHeight;
        SetCacheEnabled(markForClearCache: true);
    }

    private void InitializeFromProxy(ImageProxy proxy, TiffImageOptions options)
    {
        // The proxy becomes the data source, and the page's size and palette are read from the
        // proxied image.
        SetDataSource(proxy);
        directory = options;
        width = proxy.GetImage().GetDpiX();
        height = proxy.GetImage().GetDpiY();
        SetPalette(proxy.GetImage().GetPalette());
        // EXIF data and the image block are taken only from a TiffImage. Other sources leave both
        // unset.
        if (proxy.GetImage() is TiffImage tiffImage)
        {
            SetExif(tiffImage.GetExif());
            SetImageBlock(tiffImage.GetImageBlock());
        }
    }

    private static TiffRasterImage.CodecStripWriter CreateStripWriter(TiffImageOptions options, uint dataOffset, ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamWriter writer, int imageWidth, int imageHeight, CacheNode memoryStrategy)
    {
        // OJPEG gets the writer that corrects for the JPEG header. CreateStripLayout picks
        // MemoryStripBuffer under the same test, which that writer relies on.
        if (options.GetCompression() == ZenviNor.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg)
        {
            return new TiffRasterImage.OjpegStripWriter(options, dataOffset, writer, imageWidth, imageHeight, memoryStrategy);
        }
        return new TiffRasterImage.CodecStripWriter(options, dataOffset, writer, imageWidth, imageHeight, memoryStrategy);
    }

    private sealed partial class PixelBlockWriter : IRenderOptions2
    {
        /// <summary>
        /// Passes CMYK byte blocks from canvas.Render to the strip writer, together with the render
        /// options built in WriteTiffImage.
        /// </summary>
        public PixelBlockWriter(TiffRasterImage.CodecStripWriter stripWriter, RenderOptions6 options)
        {
            strip = stripWriter;
            parameters = options;
        }

        public void WriteBlock(ZenviNor.Rectangle rectangle, byte[] data, ZenviNor.Point start, ZenviNor.Point end)
        {
            WriteBlock(rectangle, data, start, end, null);
        }

        public void WriteBlock(ZenviNor.Rectangle rectangle, byte[] data, ZenviNor.Point start, ZenviNor.Point end, EntityAppearance progressEventHandlerInfo)
        {
            // Rejects any export setting other than the two CMYK defaults, because the encoder is
            // only fed CMYK bytes here.
            if (parameters.GetExportSettings() != ColorValue.GetCmykDefault() && parameters.GetExportSettings() != ColorValue.GetAlternateCmyk())
            {
                throw new System.NotSupportedException(string.Format(ResourceStrings2.GetString(-923765264), parameters.GetExportSettings()));
            }
            strip.WriteBlock(rectangle, data, parameters, start, end);
        }
    }

    private partial class CodecStripWriter : ZenviNor.DisposableObject, IRegionFiller
    {
        public CodecStripWriter(TiffImageOptions options, uint dataOffset, ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamWriter writer, int imageWidth, int imageHeight, CacheNode memoryStrategy)
        {
            // The codec comes from the options. The layout is sized by the encoder's image height,
            // and it reverses bits when the encoder's directory has Lsb2Msb fill order.
            encoder = TiffCodecFactory.CreateCodec(options, imageWidth, imageHeight, memoryStrategy);
            uint rowsPerStrip = options.GetRowsPerStrip();
            stripLayout = TiffRasterImage.StripLayout.CreateStripLayout(options, writer, dataOffset, (uint)encoder.GetImageHeight(), rowsPerStrip, encoder.GetDirectory().GetFillOrder() == ZenviNor.FileFormats.Tiff.Enums.TiffFillOrders.Lsb2Msb);
        }

        public virtual uint[] StripOffsets
        {
            get
            {
                return stripLayout.GetStripOffsets();
            }
        }

        public virtual uint[] StripByteCounts
        {
            get
            {
                return stripLayout.GetStripByteCounts();
            }
        }

        public TiffRasterImage.StripLayout GetStripLayout()
        {
            return stripLayout;
        }

        public RenderOptions6 GetEncodeParams()
        {
            return encodeParams;
        }

        public void SetEncodeParams(RenderOptions6 value)
        {
            encodeParams = value;
        }

        /// <summary>
        /// Encodes a block of ARGB pixels into the strip layout. Out-of-memory errors are rethrown
        /// as FrameworkException with the original as the inner exception.
        /// </summary>
        public void FillRegion(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end)
        {
            try
            {
                encoder.EncodeBlock(pixels, rectangle, stripLayout);
            }
            catch (System.OutOfMemoryException inner)
            {
                throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923765278), inner);
            }
        }

        /// <summary>
        /// The byte-based counterpart used by PixelBlockWriter, with the same exception wrapping.
        /// </summary>
        public void WriteBlock(ZenviNor.Rectangle rectangle, byte[] data, RenderOptions6 options, ZenviNor.Point start, ZenviNor.Point end)
        {
            try
            {
                encoder.EncodeBlock(data, rectangle, stripLayout, options);
            }
            catch (System.OutOfMemoryException inner)
            {
                throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923765278), inner);
            }
        }

        protected override void ReleaseManagedResources()
        {
            // The encoder is disposed with the writer. The using block in WriteTiffImage ends
            // after the strip tables are read.
            encoder.Dispose();
            encoder = null;
            base.ReleaseManagedResources();
        }
    }

    private sealed partial class MemoryStripBuffer : TiffRasterImage.StripLayout, IPanelView, IByteWriter
    {
        /// <summary>
        /// Keeps a second copy of every byte in a MemoryStream, so OjpegStripWriter can parse the
        /// JPEG markers after encoding.
        /// </summary>
        public MemoryStripBuffer(TiffImageOptions options, ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamWriter writer, uint dataOffset, uint rows, uint rowsPerStripValue, bool reverseBits)
            : base(options, writer, dataOffset, rows, rowsPerStripValue, reverseBits)
        {
            memoryStream = new System.IO.MemoryStream();
        }

        internal System.IO.Stream GetMemoryStream()
        {
            return memoryStream;
        }

        /// <summary>
        /// The class lists IByteWriter again, so interface calls reach this method instead of the
        /// base one.
        /// </summary>
        public void WriteBytes(byte[] data, int count)
        {
            // The base call runs first, and it may bit-reverse data in place. The memory copy
            // therefore holds the same bytes as the file.
            base.WriteBytes(data, count);
            memoryStream.Write(data, 0, count);
        }
    }

    private partial class StripLayout : IPanelView, IByteWriter
    {
        /// <summary>
        /// Sets up offset and byte-count tables with one entry per strip, and records the first
        /// strip's offset.
        /// </summary>
        public StripLayout(TiffImageOptions options, ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamWriter writer, uint dataOffset, uint rows, uint rowsPerStripValue, bool reverseBits)
        {
            reverseBitOrder = reverseBits;
            stream = writer;
            currentOffset = dataOffset;
            // Zero rows per strip means one strip covering all rows.
            if (rowsPerStripValue == 0)
            {
                rowsPerStripValue = rows;
            }
            rowsPerStrip = rowsPerStripValue;
            // The strip count is rounded up. For example, 100 rows at 30 per strip gives 3 with a
            // remainder of 10, so 4 strips.
            uint num = rows / rowsPerStripValue;
            if (rows % rowsPerStripValue != 0)
            {
                num++;
            }
            // Separate planes get one strip set per sample. For example, 4 strips with 3 samples
            // per pixel make 12 entries.
            num = ((options.GetPlanarConfig() == ZenviNor.FileFormats.Tiff.Enums.TiffPlanarConfigs.Contiguous) ? num : (num * options.GetSamplesPerPixel()));
            stripOffsets = new uint[num];
            stripByteCounts = new uint[num];
            stripOffsets[0] = dataOffset;
            totalRows = rows;
        }

        public uint[] GetStripOffsets()
        {
            return stripOffsets;
        }

        public uint[] GetStripByteCounts()
        {
            return stripByteCounts;
        }

        public uint GetRowsPerStrip()
        {
            return rowsPerStrip;
        }

        public uint GetCurrentOffset()
        {
            return currentOffset;
        }

        internal static TiffRasterImage.StripLayout CreateStripLayout(TiffImageOptions options, ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamWriter writer, uint dataOffset, uint rows, uint rowsPerStripValue, bool reverseBits)
        {
            if (options.GetCompression() == ZenviNor.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg)
            {
                return new TiffRasterImage.MemoryStripBuffer(options, writer, dataOffset, rows, rowsPerStripValue, reverseBits);
            }
            return new TiffRasterImage.StripLayout(options, writer, dataOffset, rows, rowsPerStripValue, reverseBits);
        }

        public void WriteBytes(byte[] data, int count)
        {
            // The bytes are bit-reversed in place through the lookup table, so the caller's buffer
            // is changed.
            if (reverseBitOrder)
            {
                TiffRasterBase.ApplyLookupTable(data, 0, count);
            }
            // Each write seeks to currentOffset under the stream lock, because the stream is
            // shared with the directory write.
            lock (stream.SyncRoot)
            {
                stream.Position = currentOffset;
                stream.Write(data, 0, count);
            }
            // Advances both the file offset and the byte counter of the current strip.
            currentOffset += (uint)count;
            stripBytes += (uint)count;
        }

        /// <summary>
        /// Called once per row. A strip closes when the row count reaches a multiple of
        /// rowsPerStrip or of totalRows. For 100 rows at 30 per strip, strips close at rows 30, 60,
        /// 90 and 100.
        /// </summary>
        public void Refresh2()
        {
            rowCount++;
            if (rowCount % rowsPerStrip == 0 || rowCount % totalRows == 0)
            {
                stripByteCounts[stripIndex] = stripBytes;
                stripIndex++;
                // After the last strip there is no next offset to record, so the index check stops
                // the write there.
                if (stripIndex < stripOffsets.Length)
                {
                    stripOffsets[stripIndex] = currentOffset;
                }
                stripBytes = 0u;
            }
        }

        /// <summary>
        /// Advances several rows at once, but tests the boundary only at the new count. Batches
        /// must land on strip boundaries for each strip to be recorded.
        /// </summary>
        public void Resize(int rows)
        {
            rowCount += (uint)rows;
            if (rowCount % rowsPerStrip == 0 || rowCount % totalRows == 0)
            {
                stripByteCounts[stripIndex] = stripBytes;
                stripIndex++;
                if (stripIndex < stripOffsets.Length)
                {
                    stripOffsets[stripIndex] = currentOffset;
                }
                stripBytes = 0u;
            }
        }
    }

    private sealed partial class OjpegStripWriter : TiffRasterImage.CodecStripWriter
    {
        public OjpegStripWriter(TiffImageOptions options, uint dataOffset, ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamWriter writer, int imageWidth, int imageHeight, CacheNode memoryStrategy)
            : base(options, dataOffset, writer, imageWidth, imageHeight, memoryStrategy)
        {
            // -1 until the start-of-scan offset has been found.
            jpegOffset = -1;
        }

        public override uint[] StripOffsets
        {
            get
            {
                uint[] array = new uint[GetStripLayout().GetStripOffsets().Length];
                System.Array.Copy(GetStripLayout().GetStripOffsets(), 0, array, 0, array.Length);
                // Moves the first offset past the JPEG header to the scan data. For example, 1000
                // plus an SOS offset of 600 gives 1600. JPEGInterchangeFormat still points at
                // 1000.
                array[0] += (uint)GetJpegDataOffset();
                return array;
            }
        }

        public override uint[] StripByteCounts
        {
            get
            {
                uint[] array = new uint[GetStripLayout().GetStripByteCounts().Length];
                System.Array.Copy(GetStripLayout().GetStripByteCounts(), 0, array, 0, array.Length);
                // Shrinks the first count by the same amount, so the offset plus the count still
                // ends where the encoded data ends.
                array[0] -= (uint)GetJpegDataOffset();
                return array;
            }
        }

        private int GetJpegDataOffset()
        {
            // Parsed lazily and then cached. WriteTiffImage reads StripOffsets and then
            // StripByteCounts, and only the first call decodes.
            if (!offsetResolved)
            {
                try
                {
                    if (GetStripLayout() is TiffRasterImage.MemoryStripBuffer buffer)
                    {
                        // Rewinds the in-memory copy so the JPEG loader reads it from the start.
                        buffer.GetMemoryStream().Position = 0L;
                        JpegLoader3 loader = new JpegLoader3();
                        ZenviNor.StreamContainer streamContainer = null;
                        try
                        {
                            streamContainer = new ZenviNor.StreamContainer(buffer.GetMemoryStream());
                            using (JpegImage jpegImage = (JpegImage)loader.ReadShape(streamContainer, null))
                            {
                                // Takes the first SOS marker offset. If none is found,
                                // offsetResolved stays false and the next call parses again.
                                if (JpegLoader3.FindMarkerOffsets(JpegMarker.SOS, loader.GetMarkerOffsets()) is System.Collections.Generic.List<int> list && list.Count != 0)
                                {
                                    jpegOffset = list[0];
                                    offsetResolved = true;
                                }
                            }
                        }
                        finally
                        {
                            // The container is released through the image cache even when parsing
                            // throws.
                            ImageCache.GetInstance().ReleaseContainer(streamContainer);
                        }
                    }
                }
                catch (System.Exception inner)
                {
                    // Any parsing failure is wrapped in FrameworkException, keeping the original
                    // as the inner exception.
                    throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923765335), inner);
                }
            }
            return jpegOffset;
        }
    }
}
