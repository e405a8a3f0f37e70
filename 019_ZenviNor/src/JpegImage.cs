/*
 * Wraps a JPEG raster image whose metadata (EXIF, JFIF, XMP, comment) and encoding choices live in
 * one JpegSettings object, and writes the whole file back out. The constructors route a path,
 * stream or canvas through Initialize, which copies sampling factors and JPEG-LS parameters from a
 * JpegImageWriter source and metadata from a wrapped JpegImage. Metadata accessors take the
 * SyncExclusiveOperation lock, and the resolution setters write EXIF and JFIF together. Thumbnails
 * displaced from metadata are queued and disposed on release. Saving stamps the EXIF date when
 * caching is on, then WriteJpegStream emits markers, metadata segments, colour headers and the
 * scan produced by one of three encoders chosen by compression mode.
 */
using ZenviNor;
using ZenviNor.Exif.Enums;
using ZenviNor.FileFormats.Jpeg;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.Sources;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Represents a JPEG image with its EXIF, JFIF and XMP metadata.
/// </summary>
internal sealed class JpegImage : CachedImage3
{
    #region Private fields

    /// <summary>
    /// Thumbnails detached from EXIF or JFIF metadata collect here, whether a setter replaced their
    /// profile or release detached them, so that ReleaseManagedResources can dispose them in one
    /// loop.
    /// </summary>
    private readonly List<CadRasterImage2> disposables = new List<CadRasterImage2>();

    /// <summary>
    /// Pixel height, returned by GetDpiY and overwritten by NotifyResized after a resize.
    /// </summary>
    private int height;

    /// <summary>
    /// Holds the metadata and encoding choices. EXIF sits behind the progress-handler accessors,
    /// JFIF behind the output-filter accessors and the comment behind the label accessors, next to
    /// XMP, stream sources, compression and colour mode, bit depth and per-component sampling
    /// factors.
    /// </summary>
    private JpegSettings imageData;

    /// <summary>
    /// Pixel width, returned by GetDpiX and overwritten by NotifyResized.
    /// </summary>
    private int width;

    /// <summary>
    /// Only IsCached2 and SetIsCached read or write this flag; nothing else in this class consults
    /// it.
    /// </summary>
    private bool isCached;

    /// <summary>
    /// This class only stores and returns this source through its accessors; the save path does not
    /// read it.
    /// </summary>
    private StreamSource primarySource;

    /// <summary>
    /// Read by WriteJpegStream for CMYK and YCCK output when the settings carry no secondary
    /// source; its stream then supplies the ICC chunks written into the file.
    /// </summary>
    private StreamSource fallbackSource;

    /// <summary>
    /// Raw profile bytes that SaveData passes to WriteJpegStream, which stores them through
    /// JpegProfileWriter after the comment segment; null means that block is left out.
    /// </summary>
    private byte[] embeddedProfile;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="JpegImage"/> class.
    /// </summary>
    /// <param name="filePath">Path to file.</param>
    public JpegImage(string filePath)
    {
        if (filePath == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923680326));
        }

        // The path is wrapped in a VersionedReader and goes to the single-argument Initialize,
        // which takes width and height from the image that reader exposes.
        this.Initialize(new VersionedReader(filePath));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JpegImage"/> class.
    /// </summary>
    /// <param name="stream">jpeg image stream</param>
    public JpegImage(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923680369));
        }
        // Same route as the path constructor, with the stream wrapped instead of a file name.
        this.Initialize(new VersionedReader(stream));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JpegImage"/> class.
    /// </summary>
    /// <param name="image">Image to take the data from.</param>
    public JpegImage(RasterCanvas image)
    {
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923680364));
        }

        // Width and height come straight from the canvas's GetDpiX and GetDpiY. The reader is
        // still an ImageProxy, so Initialize copies metadata when the canvas is itself a
        // JpegImage.
        this.Initialize(new VersionedReader(image), image.GetDpiX(), image.GetDpiY());
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JpegImage"/> class.
    /// </summary>
    /// <param name="settings">Jpeg settings.</param>
    /// <param name="width">Image width.</param>
    /// <param name="height">Image height.</param>
    public JpegImage(JpegSettings settings, int width, int height)
    {
        // Initialize is skipped, so no data source is attached and no sampling factors or metadata
        // are copied; the given settings object becomes the live store that later metadata setters
        // change.
        this.imageData = settings;
        this.width = width;
        this.height = height;
    }

    private JpegImage(int width, int height, ColorType3 colorType, IBoundsHandler source)
    {
        // Initialize has to run first because it replaces imageData with fresh settings, which
        // would wipe a colour mode set before it.
        this.Initialize(source, width, height);
        // Maps the pixel layout to a JPEG colour mode, with Bgr becoming Rgb. Any other ColorType3
        // value throws after Initialize has already attached the source.
        switch (colorType)
        {
            case ColorType3.Grayscale:
                this.imageData.SetColorMode(JpegCompressionColorMode.Grayscale);
                break;
            case ColorType3.Bgr:
                this.imageData.SetColorMode(JpegCompressionColorMode.Rgb);
                break;
            case ColorType3.YCbCr:
                this.imageData.SetColorMode(JpegCompressionColorMode.YCbCr);
                break;
            case ColorType3.Cmyk:
                this.imageData.SetColorMode(JpegCompressionColorMode.Cmyk);
                break;
            case ColorType3.Ycck:
                this.imageData.SetColorMode(JpegCompressionColorMode.Ycck);
                break;
            default:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923680359));
        }
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the file format.
    /// </summary>
    /// <returns>The JPEG file format.</returns>
    public override ImageFormat5 GetFileFormat()
    {
        return ImageFormat5.Jpeg;
    }

    /// <summary>
    /// Gets the jpeg settings of the image.
    /// </summary>
    /// <returns>The jpeg settings.</returns>
    public JpegSettings GetRawImage()
    {
        // Returns the live settings field itself, so changes made through it affect every later
        // save of this image.
        return this.imageData;
    }

    /// <summary>
    /// Gets the image bit depth.
    /// </summary>
    /// <returns>The bit depth.</returns>
    public override int Depth()
    {
        // Counts 8 bits per component whatever the configured bit depth, so a three-component mode
        // gives 24 even at 12 bits. GetDefaultOptions throws first when the bit depth is neither 8
        // nor 12.
        return 8 * this.GetDefaultOptions().GetComponentCount();
    }

    /// <summary>
    /// Gets the jpeg comment.
    /// </summary>
    /// <returns>The comment.</returns>
    public string GetComment()
    {
        // All metadata accessors lock SyncExclusiveOperation. C# locks are re-entrant for the
        // owning thread, so the resolution and release methods can call these accessors while
        // already holding the lock.
        lock (SyncExclusiveOperation)
        {
            return this.imageData.GetLabel();
        }
    }

    /// <summary>
    /// Sets the jpeg comment.
    /// </summary>
    /// <param name="value">The comment.</param>
    public void SetComment(string value)
    {
        lock (SyncExclusiveOperation)
        {
            this.imageData.SetLabel(value);
        }
    }

    /// <summary>
    /// Gets the EXIF profile.
    /// </summary>
    /// <returns>The EXIF profile.</returns>
    public ExifBlockBuilder GetExifData()
    {
        lock (SyncExclusiveOperation)
        {
            return this.imageData.GetProgressHandler();
        }
    }

    /// <summary>
    /// Sets the EXIF profile.
    /// </summary>
    /// <param name="value">The EXIF profile.</param>
    public void SetExifData(ExifBlockBuilder value)
    {
        lock (SyncExclusiveOperation)
        {
            // When imageData is null the call does nothing, and the value is not stored anywhere.
            if (this.imageData != null)
            {
                // Before the EXIF profile is replaced, its thumbnail is queued in disposables so
                // that it is disposed when managed resources are released.
                if (this.imageData.GetProgressHandler() != null && this.imageData.GetProgressHandler().GetThumbnail() != null)
                {
                    this.disposables.Add(this.imageData.GetProgressHandler().GetThumbnail());
                }

                // Passing null clears the EXIF profile; the resolution setters and
                // EnsureCacheEntry create a new one on demand.
                this.imageData.SetProgressHandler(value);
            }
        }
    }

    internal override ReportDocument GetImageBlock()
    {
        lock (SyncExclusiveOperation)
        {
            // Returns Clone() of the stored packet rather than the stored object, and null when no
            // packet is present.
            return this.imageData.GetXmpPacket() != null ? this.imageData.GetXmpPacket().Clone() : null;
        }
    }

    internal override void SetImageBlock(ReportDocument value)
    {
        lock (SyncExclusiveOperation)
        {
            // The value is wrapped in a new XmpPacketWrapper even when it is null.
            this.imageData.SetXmpPacket(new XmpPacketWrapper(value));
        }
    }

    /// <summary>
    /// Gets the image height.
    /// </summary>
    /// <returns>The image height.</returns>
    public override int GetDpiY()
    {
        // Returns the stored pixel height, the same value NotifyResized updates.
        return this.height;
    }

    /// <summary>
    /// Gets the horizontal resolution, in dots per inch.
    /// </summary>
    /// <returns>The horizontal resolution.</returns>
    public override double GetHorizontalResolution()
    {
        lock (SyncExclusiveOperation)
        {
            // EXIF wins only when both its X and Y resolutions are present. A profile holding only
            // one of them falls through to JFIF, so the horizontal and vertical getters read from
            // the same source.
            if (this.GetExifData() != null && this.GetExifData().GetXResolution() != null && this.GetExifData().GetYResolution() != null)
            {
                return this.GetExifData().GetXResolution().ValueD;
            }

            // With no JFIF header the result defaults to 72. The JFIF density is returned as
            // stored, whatever its density units say.
            return this.GetJfifData() == null ? 72 : this.GetJfifData().GetDensityX();
        }
    }

    /// <summary>
    /// Sets the horizontal resolution, in dots per inch.
    /// </summary>
    /// <param name="value">The horizontal resolution.</param>
    public override void SetHorizontalResolution(double value)
    {
        lock (SyncExclusiveOperation)
        {
            // Both EXIF and JFIF are written so that either getter path returns the new value; a
            // missing profile is created first.
            if (this.GetExifData() == null)
            {
                this.SetExifData(new ExifBlockBuilder());
            }

            this.GetExifData().SetResolutionUnit(ExifUnit.Inch);
            // The uint cast drops the fraction, so 96.7 is stored as 96.
            this.GetExifData().SetXResolution(new TiffRational((uint)value));
            if (this.GetJfifData() == null)
            {
                this.SetJfifData(new JfifHeader());
            }

            this.GetJfifData().SetDensityUnits(JfifDensityUnits.PixelsPerInch);
            // The short cast also truncates, and values above 32767 do not fit in a short, unlike
            // the uint used for EXIF.
            this.GetJfifData().SetDensityX((short)value);
        }
    }

    /// <summary>
    /// Gets the jfif data.
    /// </summary>
    /// <returns>The jfif data.</returns>
    public JfifHeader GetJfifData()
    {
        lock (SyncExclusiveOperation)
        {
            // The JFIF header is kept behind the settings' output-filter accessors.
            return this.imageData.GetOutputFilter();
        }
    }

    /// <summary>
    /// Sets the jfif data.
    /// </summary>
    /// <param name="value">The jfif data.</param>
    public void SetJfifData(JfifHeader value)
    {
        lock (SyncExclusiveOperation)
        {
            if (this.imageData != null)
            {
                // Same thumbnail hand-off as SetExifData: the outgoing JFIF thumbnail is queued
                // for disposal before the header is replaced.
                if (this.imageData.GetOutputFilter() != null && this.imageData.GetOutputFilter().GetThumbnail() != null)
                {
                    this.disposables.Add(this.imageData.GetOutputFilter().GetThumbnail());
                }

                this.imageData.SetOutputFilter(value);
            }
        }
    }

    /// <summary>
    /// Gets the color description of the image data.
    /// </summary>
    /// <returns>The color description.</returns>
    public override ColorValue GetDefaultOptions()
    {
        lock (SyncExclusiveOperation)
        {
            // The description is rebuilt from the current colour mode and bit depth on each call,
            // so it follows later changes. A bit depth other than 8 or 12 throws.
            return GetLossyColorValue(this.imageData.GetColorMode(), this.imageData.GetBitDepth());
        }
    }

    /// <summary>
    /// Gets the vertical resolution, in dots per inch.
    /// </summary>
    /// <returns>The vertical resolution.</returns>
    public override double GetVerticalResolution()
    {
        lock (SyncExclusiveOperation)
        {
            // Mirrors the horizontal getter: the EXIF Y value is used only when both EXIF
            // resolutions exist, and otherwise the JFIF density Y or 72.
            if (this.GetExifData() != null && this.GetExifData().GetXResolution() != null && this.GetExifData().GetYResolution() != null)
            {
                return this.GetExifData().GetYResolution().ValueD;
            }

            return this.GetJfifData() == null ? 72 : this.GetJfifData().GetDensityY();
        }
    }

    /// <summary>
    /// Sets the vertical resolution, in dots per inch.
    /// </summary>
    /// <param name="value">The vertical resolution.</param>
    public override void SetVerticalResolution(double value)
    {
        lock (SyncExclusiveOperation)
        {
            // Creates missing profiles exactly as the horizontal setter does, then writes only the
            // Y values.
            if (this.GetExifData() == null)
            {
                this.SetExifData(new ExifBlockBuilder());
            }

            this.GetExifData().SetResolutionUnit(ExifUnit.Inch);
            // The fraction is truncated here too, so a vertical value of 72.9 becomes 72.
            this.GetExifData().SetYResolution(new TiffRational((uint)value));
            if (this.GetJfifData() == null)
            {
                this.SetJfifData(new JfifHeader());
            }

            this.GetJfifData().SetDensityUnits(JfifDensityUnits.PixelsPerInch);
            this.GetJfifData().SetDensityY((short)value);
        }
    }

    /// <summary>
    /// Gets the image width.
    /// </summary>
    /// <returns>The image width.</returns>
    public override int GetDpiX()
    {
        // Returns the stored pixel width, kept current by NotifyResized.
        return this.width;
    }

    /// <summary>
    /// Gets the primary stream source.
    /// </summary>
    /// <returns>The stream source.</returns>
    public StreamSource GetPrimarySource()
    {
        lock (SyncExclusiveOperation)
        {
            return this.primarySource;
        }
    }

    /// <summary>
    /// Sets the primary stream source.
    /// </summary>
    /// <param name="value">The stream source.</param>
    public void SetPrimarySource(StreamSource value)
    {
        lock (SyncExclusiveOperation)
        {
            this.primarySource = value;
        }
    }

    /// <summary>
    /// Gets the fallback stream source.
    /// </summary>
    /// <returns>The stream source.</returns>
    public StreamSource GetFallbackSource()
    {
        lock (SyncExclusiveOperation)
        {
            return this.fallbackSource;
        }
    }

    /// <summary>
    /// Sets the fallback stream source.
    /// </summary>
    /// <param name="value">The stream source.</param>
    public void SetFallbackSource(StreamSource value)
    {
        lock (SyncExclusiveOperation)
        {
            this.fallbackSource = value;
        }
    }

    /// <summary>
    /// Gets the raw stream source of the jpeg settings.
    /// </summary>
    /// <returns>The stream source.</returns>
    public StreamSource GetRawSource()
    {
        lock (SyncExclusiveOperation)
        {
            // Unlike GetPrimarySource, this reads the settings' own primary source.
            // WriteJpegStream fills it with the second embedded source for CMYK and YCCK output
            // when it is empty.
            return this.imageData.GetPrimarySource();
        }
    }

    /// <summary>
    /// Sets the raw stream source of the jpeg settings.
    /// </summary>
    /// <param name="value">The stream source.</param>
    public void SetRawSource(StreamSource value)
    {
        lock (SyncExclusiveOperation)
        {
            this.imageData.SetPrimarySource(value);
        }
    }

    /// <summary>
    /// Gets the secondary stream source of the jpeg settings.
    /// </summary>
    /// <returns>The stream source.</returns>
    public StreamSource GetThumbnailSource()
    {
        lock (SyncExclusiveOperation)
        {
            // WriteJpegStream reads the ICC chunks for CMYK and YCCK output from this source and
            // stores its chosen stream back here during such a save.
            return this.imageData.GetSecondarySource();
        }
    }

    /// <summary>
    /// Sets the secondary stream source of the jpeg settings.
    /// </summary>
    /// <param name="value">The stream source.</param>
    public void SetThumbnailSource(StreamSource value)
    {
        lock (SyncExclusiveOperation)
        {
            this.imageData.SetSecondarySource(value);
        }
    }

    public bool IsCached2()
    {
        return this.isCached;
    }

    public void SetIsCached(bool value)
    {
        this.isCached = value;
    }

    internal byte[] GetEmbeddedProfile()
    {
        // Returns the stored array itself, so a caller that edits it changes what the next save
        // writes.
        return this.embeddedProfile;
    }

    internal void SetEmbeddedProfile(byte[] value)
    {
        this.embeddedProfile = value;
    }
    #endregion

    #region Public_Methods
    /// <summary>
    /// Gets the modified date (stored in EXIF metadata).
    /// </summary>
    /// <returns>Modification timestamp.</returns>
    public override DateTime GetLastWriteTime(bool utc)
    {
        // The EXIF date is used only when local time is requested. A UTC request, a missing
        // profile or an empty date falls through to the base implementation.
        if (!utc && this.GetExifData() != null)
        {
            if (!String.IsNullOrEmpty(this.GetExifData().GetDateTime()))
            {
                // Expects exactly one space between a date part and a time part, each with three
                // colon-separated fields, in the shape A:B:C D:E:F. Any other shape throws
                // FrameworkException carrying the raw text.
                var dt = this.GetExifData().GetDateTime().Split(' ');
                if (dt.Length != 2)
                {
                    throw new ZenviNor.CadExceptions.FrameworkException(String.Format(ResourceStrings2.GetString(-923680402), this.GetExifData().GetDateTime()));
                }

                var date = dt[0].Split(':');
                if (date.Length != 3)
                {
                    throw new ZenviNor.CadExceptions.FrameworkException(String.Format(ResourceStrings2.GetString(-923680402), this.GetExifData().GetDateTime()));
                }

                var time = dt[1].Split(':');
                if (time.Length != 3)
                {
                    throw new ZenviNor.CadExceptions.FrameworkException(String.Format(ResourceStrings2.GetString(-923680402), this.GetExifData().GetDateTime()));
                }

                // The fields are read as year, month, day, hour, minute and second. A non-numeric
                // part makes int.Parse throw FormatException, an impossible value makes the
                // DateTime constructor throw ArgumentOutOfRangeException, and the result has an
                // unspecified Kind.
                return new DateTime(int.Parse(date[0]),
                    int.Parse(date[1]), int.Parse(date[2]), int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2]));
            }
        }

        return base.GetLastWriteTime(utc);
    }

    /// <summary>
    /// Sets the resolution of the image in dots per inch.
    /// </summary>
    /// <param name="dpiX">The horizontal resolution, in dots per inch, of the image.</param>
    /// <param name="dpiY">The vertical resolution, in dots per inch, of the image.</param>
    public override void SetResolution(double dpiX, double dpiY)
    {
        // Each call creates any missing EXIF or JFIF profile, so the vertical call finds both
        // already present.
        this.SetHorizontalResolution(dpiX);
        this.SetVerticalResolution(dpiY);
    }

    /// <summary>
    /// Correct image by Exif orientation.
    /// </summary>
    public void ApplyOrientation()
    {
        // Without an EXIF profile the image is left as it is.
        if (this.GetExifData() != null)
        {
            // Each EXIF orientation maps to one RotateFlip call. For example, RightTop becomes a
            // 90-degree rotation without a flip and BottomRight a flip on both axes; TopLeft needs
            // no change.
            switch (this.GetExifData().GetOrientation())
            {
                case ExifOrientation.TopLeft:
                    break;

                case ExifOrientation.TopRight:
                    this.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    break;

                case ExifOrientation.BottomRight:
                    this.RotateFlip(RotateFlipType.RotateNoneFlipXY);
                    break;

                case ExifOrientation.BottomLeft:
                    this.RotateFlip(RotateFlipType.RotateNoneFlipY);
                    break;

                case ExifOrientation.LeftTop:
                    this.RotateFlip(RotateFlipType.Rotate90FlipX);
                    break;

                case ExifOrientation.RightTop:
                    this.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    break;

                case ExifOrientation.RightBottom:
                    this.RotateFlip(RotateFlipType.Rotate90FlipY);
                    break;
                case ExifOrientation.LeftBottom:
                    this.RotateFlip(RotateFlipType.Rotate90FlipXY);
                    break;
                default:
                    // An unknown orientation throws before the tag is reset, so the EXIF value
                    // stays unchanged.
                    throw new ArgumentOutOfRangeException();
            }

            // Reset image orientation
            this.GetExifData().SetOrientation(ExifOrientation.TopLeft);
        }
    }

    internal static JpegImage Create(int width, int height, ColorType3 colorType, IBoundsHandler source)
    {
        // The only way in to the private colour-type constructor.
        return new JpegImage(width, height, colorType, source);
    }
    #endregion

    #region Protected_Method
    /// <summary>
    /// Checks whether the operation requires an exclusive lock.
    /// </summary>
    /// <param name="kind">The operation kind.</param>
    /// <returns>True if the operation requires an exclusive lock.</returns>
    protected override bool RequiresExclusiveLock(CadRasterImage2.OperationKind kind)
    {
       // Header and Validate operations take the exclusive lock here; every other kind follows the
       // base policy.
       if (kind == CadRasterImage2.OperationKind.Header || kind == CadRasterImage2.OperationKind.Validate)
        {
            return true;
        }

        return base.RequiresExclusiveLock(kind);
    }

    /// <summary>
    /// Releases managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Thumbnails still attached are detached and queued next to any displaced earlier, so one
        // loop disposes all of them and the metadata no longer refers to them.
        if (this.GetExifData() != null && this.GetExifData().GetThumbnail() != null)
        {
            this.disposables.Add(this.GetExifData().GetThumbnail());
            this.GetExifData().SetThumbnail(null);

        }

        if (this.GetJfifData() != null && this.GetJfifData().GetThumbnail() != null)
        {
            this.disposables.Add(this.GetJfifData().GetThumbnail());
            this.GetJfifData().SetThumbnail(null);
        }

        // Disposal runs before the base release, while the metadata objects are still reachable
        // through this instance.
        foreach (IDisposable disp in disposables)
        {
            disp?.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Stores the modification date in the EXIF profile when caching is enabled.
    /// </summary>
    protected override void EnsureCacheEntry()
    {
        // Skipped entirely when caching is off, which leaves any existing EXIF date untouched.
        if (this.IsCacheEnabled())
        {
            try
            {
                // save the information about the modification date in the image
                ExifBlockBuilder profile = this.GetExifData() ?? new ExifBlockBuilder();
                // The stamp uses UTC time, while GetLastWriteTime reads the EXIF date only on its
                // non-UTC path.
                DateTime time = DateTime.UtcNow;
                string dateTime = string.Format(ResourceStrings2.GetString(-923680434),
                    time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);
                profile.SetDateTime(dateTime);
                // Assigning the profile back is what attaches a newly created profile; for an
                // existing profile it stores the same object again.
                this.SetExifData(profile);
            }
            catch (Exception)
            {
            }
        }

        // The base step runs whether or not stamping succeeded, because any exception above is
        // swallowed.
        base.EnsureCacheEntry();
    }

    /// <summary>
    /// Serializes EXIF profile into container.
    /// </summary>
    /// <param name="exifProfile">EXIF profile.</param>
    /// <returns>Serialized EXIF profile.</returns>
    internal static byte[] BuildExifSegment(ExifBlockBuilder exifProfile)
    {
        // The EXIF bytes are fully serialized before the size check, so an oversized profile is
        // built first and then rejected.
        byte[] data = exifProfile.BuildExifBytes();
        // 65527 leaves room for the 8 bytes counted in the length field (2 length bytes plus the
        // 6-byte Exif header), so the total stays within the 65535 limit of an unsigned 16-bit
        // segment length.
        if (data.Length > 65527)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.JpegException(ResourceStrings2.GetString(-923680450));
        }
        // Segment layout is marker, 2-byte length, header, then data. For 100 data bytes the
        // length field holds 108 and the returned array is 110 bytes long, because the marker is
        // not counted.
        using (StreamContainer container = new StreamContainer(new MemoryStream(), true))
        { 
            TiffDataWriter stream = new TiffDataWriter(container);
            // 0xFF 0xE1 is the JPEG APP1 marker; the XMP segment below uses the same marker.
            byte[] signature = { 0xFF, 0xE1 };
            stream.Write(signature);
            stream.WriteUShort((ushort)(data.Length + 8));
            byte[] exifHeader = { 0x45, 0x78, 0x69, 0x66, 0x00, 0x00 };
            stream.Write(exifHeader); // write Exif header
            stream.Write(data);

            return container.ToBytes();
        }
    }

    /// <summary>
    /// Serializes the XMP packet into the stream container.
    /// </summary>
    /// <param name="xmpPacket">The XMP packet.</param>
    /// <returns>Serialized XMP packet</returns>
    internal static byte[] BuildXmpSegment(ReportDocument xmpPacket)
    {
        // Null throws here, whereas WriteXmpSegment skips a null packet before calling this.
        if (xmpPacket == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923680117));
        }

        // The size is counted in UTF-8 bytes of the packet's ToString output, not in characters.
        byte[] data = System.Text.Encoding.UTF8.GetBytes(xmpPacket.ToString());
        int headerLength = 29;
        // The length field counts the 2 length bytes, a 29-byte header and the data, so 1000 data
        // bytes give 1031.
        int externalDataLength = data.Length + 2 + headerLength;
        // The cap works out to 65533 - 29 = 65504, so the check accepts at most 65473 data bytes.
        int availToWrite = 65533 - headerLength;

        if (externalDataLength > availToWrite)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.JpegException(string.Format(ResourceStrings2.GetString(-923680112), availToWrite));
        }

        ushort length = (ushort)externalDataLength;

        // The header text comes from a resource string, and its UTF-8 bytes are written as-is
        // between the length and the packet.
        string xmpHeader = ResourceStrings2.GetString(-923680189);
        byte[] head = System.Text.Encoding.UTF8.GetBytes(xmpHeader);

        using (StreamContainer container = new StreamContainer(new MemoryStream(), true))
        { 
            TiffDataWriter memory = new TiffDataWriter(container);
            byte[] signature = { 0xFF, 0xE1 };
            memory.Write(signature);
            memory.WriteUShort(length); // length
            memory.Write(head);
            memory.Write(data);

            return container.ToBytes();
        }
    }

    /// <summary>
    /// Writes one complete JPEG stream for the given rectangle in a fixed order: start marker,
    /// JFIF, EXIF, XMP, comment, embedded profile, colour headers, scan data and end marker. The
    /// exif argument can be modified along the way.
    /// </summary>
    internal static void WriteJpegStream(
        RasterCanvas image, 
        Stream stream, 
        JfifHeader profile, 
        ExifBlockBuilder exif, 
        ReportDocument xmpPacket,
        byte[] embeddedProfile, 
        JpegSettings imageHeader, 
        Rectangle rect)
    {
        // Markers and the JFIF, EXIF, XMP and comment segments go through this sink, while the
        // embedded profile, ICC chunks and Adobe headers are written to the raw stream directly.
        ByteSink rasterStream = new ByteSink(stream);
        WriteStartOfImage(rasterStream);

        // setting the metadata for this image
        if (imageHeader.GetResolutionSettings() != null)
        {
            // Resolution settings force an EXIF profile even when the caller passed none. A
            // passed-in profile, such as the image's own, is modified in place.
            if (exif == null)
            {
                exif = new ExifBlockBuilder();
            }

            // Truncated to whole numbers over a denominator of 1, so 300.5 dpi is written as
            // 300/1.
            exif.SetXResolution(new TiffRational((uint)imageHeader.GetResolutionSettings().HorizontalResolution, 1u));
            exif.SetYResolution(new TiffRational((uint)imageHeader.GetResolutionSettings().VerticalResolution, 1u));
            switch (imageHeader.GetUnits())
            {
                case LengthUnit4.None:
                    exif.SetResolutionUnit(ExifUnit.None);
                    break;
                case LengthUnit4.Inch:
                    exif.SetResolutionUnit(ExifUnit.Inch);
                    break;
                case LengthUnit4.Centimeter:
                    exif.SetResolutionUnit(ExifUnit.Cm);
                    break;
                default:
                    // Any other unit throws NotSupportedException after the start marker has
                    // already been written.
                    throw new NotSupportedException(ResourceStrings2.GetString(-923680209) + imageHeader.GetUnits());
            }
        }

        if (profile != null)
        {
            JfifHeader.WriteHeader(profile, rasterStream);
        }

        // Both helpers return at once for null, so missing EXIF or XMP just leaves that segment
        // out.
        JpegImage.WriteExifSegment(rasterStream, exif);
        JpegImage.WriteXmpSegment(rasterStream, xmpPacket);

        if (!string.IsNullOrEmpty(imageHeader.GetLabel()))
        {
            JpegImage.WriteComment(rasterStream, imageHeader.GetLabel());
        }

        // The embedded profile block follows the comment and comes before any Adobe header.
        if (embeddedProfile != null)
        {
            JpegProfileWriter keeper = new JpegProfileWriter();
            keeper.Store(embeddedProfile);
            keeper.WriteTo(stream);
        }

        // CMYK and YCCK output gets ICC chunks and an Adobe header. The source stream is picked
        // once to find the shared cache entry and again inside that entry's lock.
        if (imageHeader.GetColorMode() == JpegCompressionColorMode.Ycck || imageHeader.GetColorMode() == JpegCompressionColorMode.Cmyk)
        {
            Stream source = imageHeader.GetSecondarySource() != null
                ? imageHeader.GetSecondarySource().Stream
                : EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream;

            // Load is paired with Release in the finally block, so the cache entry is released
            // even if writing the chunks throws.
            SharedStream syncObject = ImageCache.GetInstance().Load(source);
            try
            {
                lock (syncObject.SyncRoot)
                {
                    // Inside the lock, when the settings lack a secondary source, a JpegImage's
                    // fallback source comes before the first embedded source.
                    if (imageHeader.GetSecondarySource() != null)
                    {
                        source = imageHeader.GetSecondarySource().Stream;
                    }
                    else
                    {
                        JpegImage resultingImage = image as JpegImage;
                        source = resultingImage != null && resultingImage.GetFallbackSource() != null
                            ? resultingImage.GetFallbackSource().Stream : EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream;
                    }

                    IccProfileChunker.WriteIccChunks(source, stream);
                    AdobeHeader adobeTag = new AdobeHeader();
                    adobeTag.SetFirstValue(100);
                    adobeTag.SetSecondValue(0);
                    adobeTag.SetThirdValue(0);
                    // The first three Adobe values are fixed; only the fourth differs, 2 for YCCK
                    // and 0 for CMYK.
                    if (imageHeader.GetColorMode() == JpegCompressionColorMode.Ycck)
                    {
                        adobeTag.SetFourthValue(2);
                    }
                    else
                    {
                        adobeTag.SetFourthValue(0);
                    }

                    AdobeHeader.WriteTo(stream, adobeTag);
                    // The chosen source is stored back as the secondary source, so later saves
                    // with the same settings reuse it. An empty primary source is filled with the
                    // second embedded source.
                    imageHeader.SetSecondarySource(new StreamSource(source));

                    if (imageHeader.GetPrimarySource() == null)
                    {
                        imageHeader.SetPrimarySource(EmbeddedSourceFactory.CreateSecondEmbeddedSource());
                    }
                }
            }
            finally
            {
                ImageCache.GetInstance().Release(syncObject);
            }
        }
        else if (imageHeader.GetColorMode() == JpegCompressionColorMode.Rgb)
        {
            // RGB gets an Adobe header with every value after the first set to 0 and no ICC
            // chunks; Grayscale and YCbCr get neither.
            AdobeHeader rgbTag = new AdobeHeader();
            rgbTag.SetFirstValue(100);
            rgbTag.SetSecondValue(0);
            rgbTag.SetThirdValue(0);
            rgbTag.SetFourthValue(0);
            AdobeHeader.WriteTo(stream, rgbTag);
        }

        // Baseline and Progressive share the multi-pass lossy writer. Any other mode throws
        // ArgumentException after every header has already been written.
        switch (imageHeader.GetCompressionMode())
        {
            case JpegCompressionMode.Baseline:
            case JpegCompressionMode.Progressive:
                {
                    JpegImage.WriteLossy(image, imageHeader, rasterStream, rect);
                }

                break;
            case JpegCompressionMode.Lossless:
                {
                    JpegImage.WriteLossless(image, imageHeader, rasterStream, rect);
                }

                break;
            case JpegCompressionMode.JpegLs:
                {
                    JpegImage.WriteJpegLs(image, imageHeader, rasterStream, rect);
                }

                break;
            default:
                throw new ArgumentException();
        }

        // The end marker goes through the same sink as the scan data and follows it.
        JpegImage.WriteEndOfImage(rasterStream);
    }

    /// <summary>
    /// Saves the jpeg data.
    /// </summary>
    /// <param name="stream">The stream.</param>
    protected override void SaveData(Stream stream)
    {
        // The EXIF date is stamped first so that the stamp lands in the EXIF segment written
        // below.
        this.EnsureCacheEntry();

        // Passes the XMP clone from GetImageBlock and the image's own bounds, so the whole image
        // is encoded with this instance's settings.
        JpegImage.WriteJpegStream(this, stream, this.GetJfifData(), this.GetExifData(), this.GetImageBlock(), this.GetEmbeddedProfile(), this.imageData, this.GetBounds());
    }

    protected override void NotifyResized(int newWidth, int newHeight)
    {
        // Keeps GetDpiX and GetDpiY in step with the resized pixel size.
        this.width = newWidth;
        this.height = newHeight;
    }

    #endregion

    /// <summary>
    /// Encodes in repeated passes. Each pass builds a fresh encoder and rasterizer and redraws the
    /// image into them, carrying only the colour table and scan tables learned in earlier passes
    /// forward.
    /// </summary>
    private static void WriteLossy(RasterCanvas image, JpegSettings settings, ByteSink sink, Rectangle bounds)
    {
        RenderOptions6 options = new RenderOptions6();
        ColorValue colorValue = GetLossyColorValue(settings.GetColorMode(), settings.GetBitDepth());
        // The encoder works in output coordinates starting at the origin, while region below stays
        // in image coordinates.
        Rectangle area = new Rectangle(0, 0, bounds.Width, bounds.Height);
        List<HuffmanTable2[]> scanTables = null;
        ArrayTable colorTable = null;
        EncodeMode mode = EncodeMode.Prepare;
        bool pending = true;
        // The next mode is decided from the mode the rasterizer reports after flushing: Prepare
        // leads to Optimize when NeedsProgressiveScan asks for it and otherwise to Final, Optimize
        // leads to Final, and Final ends the loop.
        while (pending)
        {
            using (JpegBlockEncoder encoder = new JpegBlockEncoder(area, settings, sink, colorValue, mode, scanTables, image.GetMemoryStrategy()))
            {
                RegionRasterizer rasterizer = new RegionRasterizer(sink, settings, area, colorValue, encoder, mode, colorTable);
                options.SetExportSettings(colorValue);
                Rectangle region = Rectangle.Intersect(image.GetBounds(), bounds);
                // An empty intersection draws nothing, but the pass still flushes and advances the
                // mode.
                if (region.Width > 0 && region.Height > 0)
                {
                    // Fast path: when the image reports GetIsEmpty, the component sums match and
                    // the mode is not YCCK, scanlines are copied through ScanlineWriter without
                    // colour conversion.
                    if (image.GetIsEmpty() && options.GetExportSettings().GetComponentSum() == image.GetDefaultOptions().GetComponentSum() && settings.GetColorMode() != JpegCompressionColorMode.Ycck)
                    {
                        options.SetColorPalette(null);
                        options.SetFilter(image.GetPixelFormat());
                        options.SetPixelDepth(image.GetBitsPerPixel());
                        options.SetEncoder(image.GetMetadata());
                        // The channel count is the bounds width times the component count, so a
                        // 100-pixel-wide output with three components gives 300.
                        options.SetChannelCount(bounds.Width * options.GetExportSettings().GetComponentCount());
                        using (ScanlineWriter writer = new ScanlineWriter(image, options, bounds, rasterizer))
                        {
                            image.WriteRegion(region, region, options, writer);
                        }
                    }
                    else
                    {
                        // Otherwise pixels pass through a converter chosen from the settings,
                        // optionally wrapped by a background remapper and, for multi-page images
                        // with caching on, blending against white.
                        ColorConverterBase converter = ColorConverterBase.Create(rasterizer, settings);
                        using (ClippedImageLayer layer = new ClippedImageLayer(image, bounds, converter, image.GetPalette()))
                        {
                            IRegionFiller filler = layer;
                            // Here the remap depends only on a background colour being set; the
                            // lossless and JPEG-LS writers also require IsMultiPage.
                            if (image.HasBackgroundColor())
                            {
                                filler = new ColorIndexRemapper(image.GetBackgroundColor2().ToArgb(), image.GetBackgroundColor().ToArgb(), filler);
                            }

                            if (image.IsMultiPage2() && settings.GetUseCache())
                            {
                                filler = new AlphaBlendingFilter(Color.White.ToArgb(), filler);
                            }

                            image.Draw(region, filler);
                        }
                    }
                }

                if (rasterizer != null)
                {
                    rasterizer.FlushRows(true);
                    mode = rasterizer.GetPassMode();
                }

                if (mode == EncodeMode.Prepare)
                {
                    // The colour table gathered during Prepare is passed to the next pass's
                    // rasterizer.
                    colorTable = rasterizer.GetColorTable();
                    mode = JpegBlockEncoder.NeedsProgressiveScan(settings) ? EncodeMode.Optimize : EncodeMode.Final;
                }
                else if (mode == EncodeMode.Optimize)
                {
                    // The scan tables are cloned before this encoder is disposed, so the Final
                    // pass can start from them.
                    scanTables = encoder.CloneScanTables();
                    mode = EncodeMode.Final;
                }
                else if (mode == EncodeMode.Final)
                {
                    pending = false;
                }
            }
        }
    }

    /// <summary>
    /// Encodes in a single pass. The return inside the nested using blocks still disposes both the
    /// writer and the pipeline.
    /// </summary>
    private static void WriteLossless(RasterCanvas image, JpegSettings settings, ByteSink sink, Rectangle bounds)
    {
        RenderOptions6 options = new RenderOptions6();
        ColorValue colorValue = GetLosslessColorValue(settings.GetColorMode(), settings.GetBitDepth());
        Rectangle region = Rectangle.Intersect(image.GetBounds(), bounds);
        // The pipeline is sized to the clipped region rather than to bounds.
        using (JpegEncodingPipeline pipeline = new JpegEncodingPipeline(new Rectangle(Point.Empty, region.Size), settings, sink, image.GetMemoryStrategy()))
        {
            RasterTileCopier copier = new RasterTileCopier(sink, colorValue, pipeline);
            options.SetExportSettings(colorValue);
            if (region.Width > 0 && region.Height > 0)
            {
                if (image.GetIsEmpty() && options.GetExportSettings().GetComponentSum() == image.GetDefaultOptions().GetComponentSum() && settings.GetColorMode() != JpegCompressionColorMode.Ycck)
                {
                    options.SetColorPalette(null);
                    options.SetFilter(image.GetPixelFormat());
                    options.SetPixelDepth(image.GetBitsPerPixel());
                    options.SetEncoder(image.GetMetadata());
                    options.SetChannelCount(bounds.Width * options.GetExportSettings().GetComponentCount());
                    using (ScanlineWriter writer = new ScanlineWriter(image, options, bounds, copier))
                    {
                        image.WriteRegion(region, region, options, writer);
                        return;
                    }
                }

                // Reached when the fast path does not apply; the same converter and filter chain
                // as the lossy writer follows.
                ColorConverterBase converter = ColorConverterBase.Create(copier, settings);
                using (ClippedImageLayer layer = new ClippedImageLayer(image, bounds, converter, image.GetPalette()))
                {
                    IRegionFiller filler = layer;
                    if (image.HasBackgroundColor() && image.IsMultiPage())
                    {
                        filler = new ColorIndexRemapper(image.GetBackgroundColor2().ToArgb(), image.GetBackgroundColor().ToArgb(), filler);
                    }

                    if (image.IsMultiPage2() && settings.GetUseCache())
                    {
                        filler = new AlphaBlendingFilter(Color.White.ToArgb(), filler);
                    }

                    image.Draw(region, filler);
                }
            }
        }
    }

    /// <summary>
    /// Builds the JPEG-LS sampling description from the settings, then encodes in one pass through
    /// BitmapBlitter, with the same fast path and filter chain as the lossless writer.
    /// </summary>
    private static void WriteJpegLs(RasterCanvas image, JpegSettings settings, ByteSink sink, Rectangle bounds)
    {
        ColorValue colorValue = GetJpegLsColorValue(settings.GetColorMode(), settings.GetBitDepth());
        Rectangle region = Rectangle.Intersect(image.GetBounds(), bounds);
        SamplingInfo sampling = new SamplingInfo();
        sampling.SetHorizontalSampling(region.Width);
        sampling.SetVerticalSampling(region.Height);
        // The settings' offset, progress tracker, stream writer and bit depth carry the JPEG-LS
        // values that Initialize copied from a JpegImageWriter source.
        sampling.SetSampleDepth(settings.GetOffset());
        sampling.SetFrameHeader(settings.GetProgressTracker());
        sampling.SetScanTable(settings.GetStreamWriter());
        sampling.SetMaxWidth(settings.GetBitDepth());
        sampling.SetComponentCount(colorValue.GetComponentCount());
        byte[] horizontalSource = settings.GetBuffer();
        byte[] verticalSource = settings.GetChecksum();
        byte[] horizontalFactors = new byte[sampling.GetComponentCount()];
        byte[] verticalFactors = new byte[sampling.GetComponentCount()];
        for (int i = 0; i < sampling.GetComponentCount(); i++)
        {
            // A missing factor array defaults each component to 1, so three components with no
            // arrays give {1,1,1}. A stored array shorter than the component count throws
            // IndexOutOfRangeException.
            horizontalFactors[i] = horizontalSource == null ? (byte)1 : horizontalSource[i];
            verticalFactors[i] = verticalSource == null ? (byte)1 : verticalSource[i];
        }

        sampling.SetHorizontalFactors(horizontalFactors);
        sampling.SetVerticalFactors(verticalFactors);
        // ComputeScales runs only after both factor arrays are in place.
        sampling.ComputeScales();
        using (BitmapBlitter blitter = new BitmapBlitter(sink, sampling, new Rectangle(Point.Empty, region.Size), image.GetMemoryStrategy()))
        {
            RenderOptions6 options = new RenderOptions6();
            options.SetExportSettings(colorValue);
            if (region.Width > 0 && region.Height > 0)
            {
                if (image.GetIsEmpty() && options.GetExportSettings().GetComponentSum() == image.GetDefaultOptions().GetComponentSum() && settings.GetColorMode() != JpegCompressionColorMode.Ycck)
                {
                    options.SetColorPalette(null);
                    options.SetFilter(image.GetPixelFormat());
                    options.SetPixelDepth(image.GetBitsPerPixel());
                    options.SetEncoder(image.GetMetadata());
                    options.SetChannelCount(bounds.Width * options.GetExportSettings().GetComponentCount());
                    using (ScanlineWriter writer = new ScanlineWriter(image, options, bounds, blitter))
                    {
                        image.WriteRegion(region, region, options, writer);
                        return;
                    }
                }

                ColorConverterBase converter = ColorConverterBase.Create(blitter, settings);
                using (ClippedImageLayer layer = new ClippedImageLayer(image, bounds, converter, image.GetPalette()))
                {
                    IRegionFiller filler = layer;
                    if (image.HasBackgroundColor() && image.IsMultiPage())
                    {
                        filler = new ColorIndexRemapper(image.GetBackgroundColor2().ToArgb(), image.GetBackgroundColor().ToArgb(), filler);
                    }

                    if (image.IsMultiPage2() && settings.GetUseCache())
                    {
                        filler = new AlphaBlendingFilter(Color.White.ToArgb(), filler);
                    }

                    image.Draw(region, filler);
                }
            }
        }
    }

    private static ColorValue GetLossyColorValue(JpegCompressionColorMode colorMode, int bitDepth)
    {
        // Lossy output accepts only 8 or 12 bits; for example, 16 throws NotSupportedException
        // before the colour mode is looked at.
        if (bitDepth != 8 && bitDepth != 12)
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923680244));
        }

        switch (colorMode)
        {
            case JpegCompressionColorMode.Grayscale:
                return ColorValue.CreateGray(bitDepth);
            case JpegCompressionColorMode.YCbCr:
                return ColorValue.CreateYCbCr(bitDepth);
            case JpegCompressionColorMode.Cmyk:
                return ColorValue.CreateCmyk(bitDepth);
            case JpegCompressionColorMode.Rgb:
                return ColorValue.CreateRgb(bitDepth);
            case JpegCompressionColorMode.Ycck:
                return ColorValue.CreateYcck(bitDepth);
            default:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923679803));
        }
    }

    private static ColorValue GetLosslessColorValue(JpegCompressionColorMode colorMode, byte bitDepth)
    {
        // Two separate checks: values outside 2 to 16 and values from 9 to 16 throw with different
        // messages, so only 2 through 8 are usable.
        if (bitDepth < 2 || bitDepth > 16)
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923679798));
        }

        if (bitDepth > 8)
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923679872));
        }

        switch (colorMode)
        {
            case JpegCompressionColorMode.Grayscale:
                return ColorValue.CreateGray(bitDepth);
            case JpegCompressionColorMode.YCbCr:
                return ColorValue.CreateYCbCr(bitDepth);
            case JpegCompressionColorMode.Rgb:
                return ColorValue.CreateRgb(bitDepth);
            case JpegCompressionColorMode.Cmyk:
                return ColorValue.CreateCmyk(bitDepth);
            case JpegCompressionColorMode.Ycck:
                return ColorValue.CreateYcck(bitDepth);
            default:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923679929));
        }
    }

    private static ColorValue GetJpegLsColorValue(JpegCompressionColorMode colorMode, byte bitDepth)
    {
        // Same limits as the lossless helper: only bit depths 2 through 8 get past both checks.
        if (bitDepth < 2 || bitDepth > 16)
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923679924));
        }

        if (bitDepth > 8)
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923679942));
        }

        switch (colorMode)
        {
            case JpegCompressionColorMode.Grayscale:
                return ColorValue.CreateGray(bitDepth);
            case JpegCompressionColorMode.YCbCr:
                return ColorValue.CreateYCbCr(bitDepth);
            case JpegCompressionColorMode.Rgb:
                return ColorValue.CreateRgb(bitDepth);
            case JpegCompressionColorMode.Cmyk:
                return ColorValue.CreateCmyk(bitDepth);
            case JpegCompressionColorMode.Ycck:
                return ColorValue.CreateYcck(bitDepth);
            default:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923679549));
        }
    }

    private static void WriteExifSegment(StreamContainer container, ExifBlockBuilder exif)
    {
        if (exif == null)
        {
            return;
        }

        // Any size exception from BuildExifSegment propagates to the caller after earlier segments
        // are already written.
        byte[] segment = BuildExifSegment(exif);
        container.Write(segment, 0, segment.Length);
    }

    private static void WriteXmpSegment(StreamContainer container, ReportDocument xmpPacket)
    {
        if (xmpPacket == null)
        {
            return;
        }

        byte[] segment = BuildXmpSegment(xmpPacket);
        container.Write(segment, 0, segment.Length);
    }

    private static void WriteStartOfImage(StreamContainer container)
    {
        // The 0xFF 0xD8 start-of-image marker must come first in the stream, before any segment.
        container.WriteByte(0xFF);
        container.WriteByte(0xD8);
    }

    private static void WriteEndOfImage(ByteSink sink)
    {
        sink.WriteByte(0xFF);
        // The 0xFF 0xD9 end-of-image marker closes the stream after the scan data.
        sink.WriteByte(0xD9);
    }

    private static void WriteComment(StreamContainer container, string comment)
    {
        if (string.IsNullOrEmpty(comment))
        {
            return;
        }

        // The limit counts UTF-8 bytes, so 10 characters that take 2 bytes each count as 20.
        byte[] data = System.Text.Encoding.UTF8.GetBytes(comment);
        if (data.Length > 65533)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.JpegException("The image comment does not fit in one comment segment.");
        }
        byte[] segment;
        using (StreamContainer buffer = new StreamContainer(new MemoryStream(), true))
        {
            TiffDataWriter writer = new TiffDataWriter(buffer);
            byte[] signature = { 0xFF, 0xFE };
            writer.Write(signature);
            // The length covers the 2 length bytes and the UTF-8 bytes, not the marker; comments
            // over 65533 encoded bytes are rejected above.
            writer.WriteUShort((ushort)(data.Length + 2));
            writer.Write(data);
            segment = buffer.ToBytes();
        }

        // The segment is built in its own buffer and then copied into the container in one write.
        container.Write(segment, 0, segment.Length);
    }

    private void Initialize(ImageProxy source)
    {
        // Width and height come from the wrapped image's GetDpiX and GetDpiY, which for a
        // JpegImage are its pixel width and height.
        this.Initialize(source, source.GetImage().GetDpiX(), source.GetImage().GetDpiY());
    }

    private void Initialize(IBoundsHandler source, int width, int height)
    {
        this.SetDataSource(source);
        this.width = width;
        this.height = height;
        // Fresh settings replace anything set earlier on this instance, which is why the
        // colour-type constructor sets its colour mode afterwards.
        this.imageData = new JpegSettings();
        JpegImageWriter writer = source as JpegImageWriter;
        if (writer != null)
        {
            // Only a JPEG-LS source supplies the offset, mode and scan parameters that WriteJpegLs
            // later reads back.
            if (writer.GetCompressionMode() == JpegCompressionMode.JpegLs)
            {
                this.imageData.SetOffset(writer.GetColorSpace().GetJpegLsParameters().SampleOffset);
                this.imageData.SetProgressTracker((CodecMode)writer.GetColorSpace().GetJpegLsParameters().Mode);
                this.imageData.SetStreamWriter(writer.GetColorSpace().GetScanParameters());
            }

            PngHeader3[] components = writer.GetColorSpace().GetFrame().GetComponents();
            byte[] horizontalFactors = new byte[components.Length];
            byte[] verticalFactors = new byte[components.Length];
            for (int i = 0; i < components.Length; i++)
            {
                // The component's high pair value becomes the horizontal factor and the low one
                // the vertical. Stored through SetBuffer and SetChecksum, they are what
                // WriteJpegLs reads back as sampling factors.
                horizontalFactors[i] = components[i].GetPairHigh();
                verticalFactors[i] = components[i].GetPairLow();
            }

            this.imageData.SetBuffer(horizontalFactors);
            this.imageData.SetChecksum(verticalFactors);
            this.imageData.SetCompressionMode(writer.GetCompressionMode());
        }

        // When the source wraps another JpegImage, its EXIF, comment, JFIF and XMP are carried
        // over into the new settings.
        ImageProxy proxy = source as ImageProxy;
        if (proxy != null && proxy.GetImage() != null)
        {
            JpegImage other = proxy.GetImage() as JpegImage;
            if (other != null)
            {
                this.imageData.SetProgressHandler(other.GetExifData());
                this.imageData.SetLabel(other.GetComment());
                this.imageData.SetOutputFilter(other.GetJfifData());
                // XMP is taken through GetImageBlock, so it comes from a clone; the other values
                // are stored exactly as their getters return them.
                this.imageData.SetXmpPacket(new XmpPacketWrapper(other.GetImageBlock()));
            }
        }
    }
}
