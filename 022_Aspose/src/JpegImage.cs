/*
 * Represents a raster image held as JPEG. It keeps its size, a JpegOptions object with the color
 * mode, compression settings and metadata (EXIF, JFIF, XMP, comment, ICC profiles), and a pixel
 * loader supplied through the Initialize overloads. Metadata accessors and the resolution
 * properties read and write that options object under SyncRoot, and they queue replaced thumbnails
 * for disposal when the image is released. Saving runs SaveData, which refreshes metadata and
 * passes the image and its options to the static SaveImage. SaveImage writes the start marker,
 * metadata segments and color-space markers in a fixed order, hands the pixels to one of three
 * encoders chosen by compression type, and ends with the end marker.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.Exif;
using Aspose.PSD.Exif.Enums;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Sources;

/// <summary>
/// A cached raster image whose pixels come from the loader installed by Initialize. All
/// JPEG-specific settings and metadata live in the jpegOptions field. Width and Height report the
/// two size fields below, not the loader, so UpdateDimensions is what keeps them current after a
/// transform.
/// </summary>
internal sealed class JpegImage : RasterCachedImage
{
    /// <summary>
    /// Pixel height reported by Height. It is set by the constructors or Initialize and changed
    /// afterwards only through UpdateDimensions.
    /// </summary>
    private int height;
    /// <summary>
    /// Holds the color mode, bits per channel, compression type, sampling factors and every
    /// metadata block. The accessors below read and write through it, and SaveData passes it to
    /// SaveImage, which can change its resolution-related EXIF block and, for YCCK output, both of
    /// its profile properties.
    /// </summary>
    private JpegOptions jpegOptions;
    /// <summary>
    /// Pixel width reported by Width. Like height, it changes after construction only through
    /// UpdateDimensions.
    /// </summary>
    private int width;
    /// <summary>
    /// Read and written by its plain accessor pair, which, unlike the other accessors, do not take
    /// SyncRoot.
    /// </summary>
    private bool ignoreEmbeddedColorProfile;

    private StreamSource destinationRgbColorProfile;

    /// <summary>
    /// CMYK profile that SaveImage writes for YCCK output when the options carry no CMYK profile of
    /// their own. When both this and the options' profile are null, the embedded default profile is
    /// written instead.
    /// </summary>
    private StreamSource destinationCmykColorProfile;

    /// <summary>
    /// Thumbnails detached from EXIF or JFIF blocks replaced through SetExifData or SetJfif, plus
    /// those taken from the current blocks on release. ReleaseManagedResources disposes each entry
    /// that implements IDisposable.
    /// </summary>
    private readonly
        List<
            Image>
        thumbnailsToDispose =
            new
                List<Image
                >();

    /// <summary>
    /// Loads from a path by wrapping it in RasterImageWrapper. The size then comes from the wrapped
    /// image through the one-argument Initialize. A null path throws ArgumentNullException before
    /// anything is read.
    /// </summary>
    public JpegImage(string source)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException(
                StringTable.
                    DecodeString(
                        2109614359)
                );
        }

        this.
            Initialize(new
                RasterImageWrapper(source)
            );
    }

    /// <summary>
    /// Same as the path constructor, but over an already open stream. The wrapper reads the image,
    /// and the one-argument Initialize takes its width and height.
    /// </summary>
    public JpegImage(System.IO.Stream source)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException(
                StringTable.
                    DecodeString(
                        2109614338)
                );
        }

        this.
            Initialize(new
                RasterImageWrapper(source)
            );
    }

    /// <summary>
    /// Wraps an existing raster image and takes the size directly from the source. When the source
    /// is itself a JpegImage, Initialize copies its EXIF, JFIF, XMP and comment into the new
    /// options, while the color and compression settings start from defaults.
    /// </summary>
    public JpegImage(RasterImage source)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException(
                StringTable.
                    DecodeString(
                        2109614345)
                );
        }

        this.
            Initialize(
                new
                    RasterImageWrapper(source),
                source.Width,
                source.Height);
    }

    /// <summary>
    /// Creates an image of the given size with default JpegOptions by chaining to the options
    /// constructor.
    /// </summary>
    public JpegImage(
        int width,
        int height)
        : this(
            new
                JpegOptions(
            ),
            width,
            height)
    {
    }

    /// <summary>
    /// Stores only the given options and size. No pixel loader is assigned and Initialize does not
    /// run, so any metadata already on options is kept exactly as given.
    /// </summary>
    public JpegImage(
        JpegOptions options,
        int width,
        int height)
    {
        this.
            jpegOptions =
            options;
        this.
            width =
            width;
        this.
            height =
            height;
    }

    /// <summary>
    /// Used by Create. It installs the loader and size first, which also creates a fresh
    /// JpegOptions. Then it sets the color type from the pixel format; the switch writes into that
    /// new options object, so Initialize must run before it. Formats other than the five listed
    /// throw ArgumentOutOfRangeException after the loader is already installed.
    /// </summary>
    private JpegImage(
        int width,
        int height,
        PixelFormat pixelFormat,
        IRasterImageArgb32PixelLoader dataLoader)
    {
        this.
            Initialize(
                dataLoader,
                width,
                height);
        // Bgr maps to the Rgb color mode. Every other case keeps the same name on both sides.
        switch (
            pixelFormat)
        {
            case
            PixelFormat.Grayscale:

                this.
                    jpegOptions.
                    ColorType =
                    JpegCompressionColorMode.
                        Grayscale;

                break;
            case
            PixelFormat.Bgr:

                this.
                    jpegOptions.
                    ColorType =
                    JpegCompressionColorMode.
                        Rgb;

                break;
            case
            PixelFormat.YCbCr:

                this.
                    jpegOptions.
                    ColorType =
                    JpegCompressionColorMode.
                        YCbCr;

                break;
            case
            PixelFormat.Cmyk:

                this.
                    jpegOptions.
                    ColorType =
                    JpegCompressionColorMode.
                        Cmyk;

                break;
            case
            PixelFormat.Ycck:

                this.
                    jpegOptions.
                    ColorType =
                    JpegCompressionColorMode.
                        Ycck;

                break;
            default:
                throw new
                    System.
                        ArgumentOutOfRangeException(
                        StringTable.
                            DecodeString(
                                2109614388));
        }
    }

    /// <summary>
    /// Reports JPEG whatever compression type the options hold, including lossless and JPEG-LS.
    /// </summary>
    public override FileFormat FileFormat => FileFormat.Jpeg;

    /// <summary>
    /// Returns the options held in the field, without taking SyncRoot.
    /// </summary>
    public JpegOptions GetJpegOptions()
    {
        return jpegOptions;
    }

    /// <summary>
    /// Derived from RawDataFormat as 8 bits times the channel count, so a CMYK format with four
    /// channels reports 32. The factor stays 8 per channel even when the options ask for 12 bits
    /// per channel.
    /// </summary>
    public override int BitsPerPixel
    {
        get
        {
            return 8 *

                this
                    .
                    RawDataFormat
                    .
                    ChannelsCount;
        }
    }

    /// <summary>
    /// Comment text kept in the options. SaveImage writes it as a comment segment only when it is
    /// non-empty.
    /// </summary>
    public string GetComment()
    {
        lock (SyncRoot)
            return jpegOptions.Comment;
    }

    public void SetComment(string value)
    {
        lock (SyncRoot)
            jpegOptions.Comment = value;
    }

    /// <summary>
    /// EXIF block stored in the options. The resolution properties, GetModifyDate, AutoRotate and
    /// UpdateMetadata all read it through this getter.
    /// </summary>
    public JpegExifData GetExifData()
    {
        lock (SyncRoot)
            return jpegOptions.ExifData;
    }

    /// <summary>
    /// Before the EXIF block is replaced, the current block's thumbnail is queued in
    /// thumbnailsToDispose so it is released together with the image. The new block's thumbnail is
    /// left untouched. When the options are null, nothing is queued or stored.
    /// </summary>
    public void SetExifData(JpegExifData value)
    {
        lock (SyncRoot)
        {
            if (this.
                    jpegOptions !=
                    null &&
                this.
                    jpegOptions.
                    ExifData !=
                    null &&
                this.
                    jpegOptions.
                    ExifData.
                    Thumbnail !=
                    null)
            {
                this.
                    thumbnailsToDispose.Add(
                        this.
                            jpegOptions.
                            ExifData.
                            Thumbnail);
            }

            if (this.
                    jpegOptions !=
                    null)
            {
                this.
                    jpegOptions.
                    ExifData =
                    value;
            }
        }
    }

    /// <summary>
    /// XMP packet held in the options. SaveImage writes it as its own APP1 segment right after the
    /// EXIF segment.
    /// </summary>
    public override Aspose.PSD.Xmp.XmpPacketWrapper XmpData
    {
        get
        {
            lock (SyncRoot)
                return jpegOptions.XmpData;
        }
        set
        {
            lock (SyncRoot)
                jpegOptions.XmpData = value;
        }
    }

    public override int Height => height;

    /// <summary>
    /// Chooses the source in a fixed order. EXIF is used only when both its X and Y resolutions are
    /// present. Otherwise JFIF is used when its density units differ from the enum's default value
    /// or its X density is not 1. Otherwise the result is 72.
    /// </summary>
    public override double HorizontalResolution
    {
        get
        {
            lock (SyncRoot)
            {
                if (GetExifData() !=
                    null &&
                    GetExifData().XResolution !=
                    null &&
                    GetExifData().YResolution !=
                    null)
                {
                    return GetExifData().
                        XResolution.
                        ValueD;
                }

                // JFIF with the default unit and a density of 1 counts as carrying no resolution.
                // For example, such a block yields 72, not 1.
                if (GetJfif() !=
                    null)
                {
                    if (GetJfif().
                            DensityUnits !=
                        default(JfifDensityUnits) ||
                        GetJfif().
                            XDensity !=
                        1)
                    {
                        return GetJfif().
                            XDensity;
                    }
                }

                return 72d;
            }
        }
        // Writes the value into both EXIF and JFIF, creating either block when it is missing, and
        // marks both as per inch. The integer casts truncate the value, so 96.7 is stored as 96 in
        // both blocks.
        set
        {
            lock (SyncRoot)
            {
                if (GetExifData() ==
                    null)
                {
                    // Goes through SetExifData rather than assigning the options directly. The
                    // block is null here, so no thumbnail is queued.
                    this.SetExifData(
                        new
                            JpegExifData(
                        ));
                }

                GetExifData().
                    ResolutionUnit =
                    ExifUnit.
                        Inch;
                // Only X is written. The getter's EXIF branch needs Y as well, so until
                // YResolution is also set, the getter keeps reading the JFIF density.
                GetExifData().
                    XResolution =
                    new
                        TiffRational(
                        (uint)
                        value);
                if (GetJfif() ==
                    null)
                {
                    this.SetJfif(
                        new
                            JFIFData(
                        ));
                }

                GetJfif().
                    DensityUnits
                    =
                    JfifDensityUnits.
                        PixelsPerInch;
                GetJfif().
                    XDensity
                    =
                    (short)
                    value;
            }
        }
    }

    /// <summary>
    /// JFIF block held in the options. SaveImage writes it right after the start marker when it is
    /// not null.
    /// </summary>
    public JFIFData GetJfif()
    {
        lock (SyncRoot)
            return jpegOptions.Jfif;
    }

    /// <summary>
    /// Mirrors SetExifData: the old JFIF thumbnail is queued for disposal before the block is
    /// replaced, and a null options object stores nothing.
    /// </summary>
    public void SetJfif(JFIFData value)
    {
        lock (SyncRoot)
        {
            if (this.
                    jpegOptions !=
                    null &&
                this.
                    jpegOptions.
                    Jfif !=
                    null &&
                this.
                    jpegOptions.
                    Jfif.
                    Thumbnail !=
                    null)
            {
                this.
                    thumbnailsToDispose.Add(
                        this.
                            jpegOptions.
                            Jfif.
                            Thumbnail);
            }

            if (this.
                    jpegOptions !=
                    null)
            {
                this.
                    jpegOptions.
                    Jfif =
                    value;
            }
        }
    }

    /// <summary>
    /// Computed from the options on every read rather than cached, so changing ColorType or
    /// BitsPerChannel takes effect at once. GetPixelDataFormat accepts only 8 and 12 bits per
    /// channel and throws NotSupportedException for any other value.
    /// </summary>
    public override PixelDataFormat RawDataFormat
    {
        get
        {
            lock (SyncRoot)
                return GetPixelDataFormat(
                    this.
                        jpegOptions.
                        ColorType,
                    (int)
                    jpegOptions.
                        BitsPerChannel);
        }
    }

    /// <summary>
    /// Same source order as HorizontalResolution, using the EXIF Y resolution and the JFIF Y
    /// density. The EXIF branch still requires both X and Y to be present.
    /// </summary>
    public override double VerticalResolution
    {
        get
        {
            lock (SyncRoot)
            {
                if (GetExifData() !=
                    null &&
                    GetExifData().XResolution !=
                    null &&
                    GetExifData().YResolution !=
                    null)
                {
                    return GetExifData().
                        YResolution.
                        ValueD;
                }

                if (GetJfif() !=
                    null)
                {
                    if (GetJfif().
                            DensityUnits !=
                        default(JfifDensityUnits) ||
                        GetJfif().
                            YDensity !=
                        1)
                    {
                        return GetJfif().
                            YDensity;
                    }
                }

                return 72d;
            }
        }
        // Mirrors the horizontal setter for the Y values. It also truncates the value to an
        // integer and marks both blocks as per inch.
        set
        {
            lock (SyncRoot)
            {
                if (GetExifData() ==
                    null)
                {
                    this.SetExifData(
                        new
                            JpegExifData(
                        ));
                }

                GetExifData().
                    ResolutionUnit =
                    ExifUnit.
                        Inch;
                GetExifData().
                    YResolution =
                    new
                        TiffRational(
                        (uint)
                        value);
                if (GetJfif() ==
                    null)
                {
                    this.SetJfif(
                        new
                            JFIFData(
                        ));
                }

                GetJfif().
                    DensityUnits
                    =
                    JfifDensityUnits.
                        PixelsPerInch;
                GetJfif().
                    YDensity
                    =
                    (short)
                    value;
            }
        }
    }

    /// <summary>
    /// Width reported from the field kept by the constructors, Initialize and UpdateDimensions.
    /// </summary>
    public override int Width => width;

    public StreamSource GetDestinationRgbColorProfile()
    {
        lock (SyncRoot)
            return destinationRgbColorProfile;
    }

    public void SetDestinationRgbColorProfile(
        StreamSource value)
    {
        lock (SyncRoot)
            destinationRgbColorProfile = value;
    }

    public StreamSource GetDestinationCmykColorProfile()
    {
        lock (SyncRoot)
            return destinationCmykColorProfile;
    }

    public void SetDestinationCmykColorProfile(
        StreamSource value)
    {
        lock (SyncRoot)
            destinationCmykColorProfile = value;
    }

    /// <summary>
    /// Profile stored in the options themselves. For YCCK output, SaveImage fills it with an
    /// alternate embedded profile when it is null.
    /// </summary>
    public StreamSource GetRgbColorProfile()
    {
        lock (SyncRoot)
            return
                this.
                    jpegOptions.
                    RgbColorProfile;
    }

    public void SetRgbColorProfile(
        StreamSource value)
    {
        lock (SyncRoot)
            this.
                jpegOptions.
                RgbColorProfile =
                value;
    }

    /// <summary>
    /// Source CMYK profile in the options. For YCCK output, SaveImage writes it as the ICC profile
    /// when present, then replaces it with a new StreamSource over the stream it wrote.
    /// </summary>
    public StreamSource GetCmykColorProfile()
    {
        lock (SyncRoot)
            return
                this.
                    jpegOptions.
                    CmykColorProfile;
    }

    public void SetCmykColorProfile(
        StreamSource value)
    {
        lock (SyncRoot)
            this.
                jpegOptions.
                CmykColorProfile =
                value;
    }

    public bool GetIgnoreEmbeddedColorProfile()
    {
        return ignoreEmbeddedColorProfile;
    }

    public void SetIgnoreEmbeddedColorProfile(
        bool value)
    {
        ignoreEmbeddedColorProfile = value;
    }

    /// <summary>
    /// With useDefault false and a non-empty EXIF DateTime, the text is parsed by hand. It must
    /// split on a single space into exactly two parts, each splitting on colons into exactly three
    /// numbers: year, month, day, then hour, minute, second. Any other shape throws
    /// FrameworkException. A non-numeric field makes int.Parse throw, and out-of-range numbers make
    /// the DateTime constructor throw. In every other case, including useDefault true, the base
    /// implementation decides.
    /// </summary>
    public override System.DateTime
        GetModifyDate(
            bool useDefault)
    {
        if (!useDefault &&
            GetExifData() !=
            null &&
            !string.IsNullOrEmpty(
                GetExifData().DateTime))
        {
            var
                modifyDate = GetExifData()
                    .DateTime;
            var parts =
                modifyDate.
                    Split(
                        ' ');
            // Exactly two parts are required, so text with a trailing or doubled space also fails
            // here, since Split keeps the empty pieces.
            if (parts.Length !=
                2)
            {
                throw
                    new
                        Aspose.PSD.CoreExceptions.
                        FrameworkException(
                            string.
                                Format(
                                    StringTable.
                                        DecodeString(
                                            2109614371),
                                    GetExifData().
                                        DateTime));
            }

            var date =
                parts[0]
                    .
                    Split(
                        ':');
            if (date.Length !=
                3)
            {
                throw
                    new
                        Aspose.PSD.CoreExceptions.
                        FrameworkException(
                            string.
                                Format(
                                    StringTable.
                                        DecodeString(
                                            2109614371),
                                    GetExifData().
                                        DateTime));
            }

            var
                time = parts[
                        1]
                    .
                    Split(
                        ':');
            if (time.Length !=
                3)
            {
                throw
                    new
                        Aspose.PSD.CoreExceptions.
                        FrameworkException(
                            string.
                                Format(
                                    StringTable.
                                        DecodeString(
                                            2109614371),
                                    GetExifData().
                                        DateTime));
            }

            // The six fields go straight into the DateTime constructor, so the result has no time
            // zone and an unspecified Kind.
            return
                new
                    System.DateTime(
                    int.Parse(
                        date[
                            0]),
                    int.Parse(
                        date[
                            1]),
                    int.Parse(
                        date[
                            2]),
                    int.Parse(
                        time[
                            0]),
                    int.Parse(
                        time[
                            1]),
                    int.Parse(
                        time[
                            2]));
        }

        return
            base.
                GetModifyDate(
                    useDefault);
    }

    /// <summary>
    /// Goes through the two property setters, so both EXIF and JFIF are updated, horizontal before
    /// vertical, and each value is truncated to an integer.
    /// </summary>
    public override void SetResolution(
        double horizontal,
        double vertical)
    {
        HorizontalResolution = horizontal;
        VerticalResolution = vertical;
    }

    /// <summary>
    /// Maps the EXIF orientation onto one RotateFlip call, then records TopLeft, so a second call
    /// makes no further change. Without EXIF data nothing happens. TopLeft itself needs no
    /// transform, and any value outside the eight named orientations throws
    /// ArgumentOutOfRangeException before the orientation is reset.
    /// </summary>
    public void AutoRotate()
    {
        if (GetExifData() !=
            null)
        {
            switch (
                GetExifData().Orientation)
            {
                // The three mirror cases only flip. The four cases that start with Left or Right
                // add a 90-degree rotation with the matching flip.
                case
                ExifOrientation
                    .TopRight:

                    RotateFlip(
                        RotateFlipType
                            .RotateNoneFlipX);

                    break;
                case
                ExifOrientation
                    .BottomRight:

                    RotateFlip(
                        RotateFlipType
                            .
                            RotateNoneFlipXY);

                    break;
                case
                ExifOrientation
                    .BottomLeft:

                    RotateFlip(
                        RotateFlipType
                            .
                            RotateNoneFlipY);

                    break;
                case
                ExifOrientation
                    .LeftTop:

                    RotateFlip(
                        RotateFlipType
                            .
                            Rotate90FlipX);

                    break;
                case
                ExifOrientation
                    .RightTop:

                    RotateFlip(
                        RotateFlipType
                            .
                            Rotate90FlipNone);

                    break;
                case
                ExifOrientation
                    .RightBottom:

                    RotateFlip(
                        RotateFlipType
                            .
                            Rotate90FlipY);

                    break;
                case
                ExifOrientation
                    .LeftBottom:

                    RotateFlip(
                        RotateFlipType
                            .
                            Rotate90FlipXY);

                    break;
                // Reached for values other than the eight named orientations. The TopLeft case
                // after it still matches normally, because the position of a case in a switch does
                // not matter.
                default:
                    throw new System
                        .ArgumentOutOfRangeException(
                    );
                case
                ExifOrientation
                    .TopLeft:

                    break;
            }

            // Reset even when no transform ran, so the stored orientation always matches the
            // pixels after the call.
            GetExifData().Orientation =
                ExifOrientation
                    .TopLeft;
        }
    }

    /// <summary>
    /// Proportional resizes return true here. Every other operation keeps the base class answer.
    /// </summary>
    protected override bool
        DoUseRecursion(
            ImageOperation
                imageOperation)
    {
        if (imageOperation ==
            ImageOperation
                .
                ResizeHeightProportionally ||
            imageOperation ==
            ImageOperation
                .
                ResizeWidthProportionally)
        {
            return true;
        }

        return
            base.
                DoUseRecursion(
                    imageOperation);
    }

    /// <summary>
    /// Collects the thumbnails still attached to the current EXIF and JFIF blocks and detaches them
    /// so the blocks no longer reference them. It then disposes every queued thumbnail, including
    /// those queued earlier by SetExifData and SetJfif. Entries that do not implement IDisposable
    /// are skipped by the null-conditional call. The base release runs last.
    /// </summary>
    protected override void
        ReleaseManagedResources()
    {
        if (GetExifData() !=
                null &&
            GetExifData().Thumbnail !=
            null)
        {
            thumbnailsToDispose.Add(
                GetExifData().Thumbnail);
            GetExifData().Thumbnail =
                null;
        }

        if (GetJfif() !=
                null &&
            GetJfif().Thumbnail !=
            null)
        {
            thumbnailsToDispose.Add(
                GetJfif().Thumbnail);
            GetJfif().Thumbnail =
                null;
        }

        foreach (
            var
                thumbnail in
            thumbnailsToDispose)
        {
            var
                item =
                thumbnail as
                    System.IDisposable;
            item?.
                Dispose();
        }

        base.
            ReleaseManagedResources();
    }

    /// <summary>
    /// When UpdateXmpData is set, stamps the EXIF DateTime with the current UTC time, creating an
    /// EXIF block if none exists, and stores the block back through SetExifData. Any exception in
    /// that step is caught and dropped, so the save carries on. The base update runs in either
    /// case.
    /// </summary>
    protected override void
        UpdateMetadata()
    {
        if (UpdateXmpData)
        {
            try
            {
                var
                    Exif =

                        GetExifData() ??
                        new
                            JpegExifData(
                    );
                {
                    System.DateTime d = System.DateTime.UtcNow;
                    // The fields are passed as year, month, day, hour, minute, second. The text
                    // layout comes from the format string returned by StringTable.
                    string s = string.Format(StringTable.DecodeString(2109614403), d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
                    Exif.DateTime = s;
                }

                SetExifData(Exif);
            }
            catch (System.Exception)
            {
            }
        }

        base.
            UpdateMetadata();
    }

    /// <summary>
    /// Builds a complete APP1 segment: two marker bytes, a length field, a six-byte identifier and
    /// the serialized EXIF data. The length counts itself, the identifier and the data, so it
    /// equals data length plus 8. The 65527-byte limit keeps that sum at or below 65535, the
    /// largest value the ushort field holds. For example, 1000 bytes of EXIF give a length of 1008
    /// and a 1010-byte segment.
    /// </summary>
    internal static byte[] SerializeExifSegment(JpegExifData exif)
    {
        var data = exif.SerializeExifData();
        if (data.Length > 65527)
            throw new
                Aspose.PSD.CoreExceptions.
                ImageFormats.
                JpegException(
                    StringTable.
                        DecodeString(
                            2109614227));
        using (
            var
                stream =
            new
                StreamContainer(
                new
                    MemoryStream(
                ),
                true))
        {
            // Open region/file segment
            var
                writer =
            new
                TiffStreamDataWriter(
                stream);
            //NOTE: start segment + length(2bytes) + Exif header(4bytes) + 0x00 + alignment(1byte)
            var
                value =
            new
                byte[2]
                {
                    255, 225
                }; // marker and header
            writer.
                Write(
                    value);
            // Data length plus 8: two bytes for this field and six for the identifier written
            // next. The two marker bytes are not counted.
            writer.
                WriteUShort(
                    (ushort)(data.
                        Length + 8));
            // Six identifier bytes that come before the EXIF payload and are included in the
            // length above.
            var
                init =
            new
                byte[6]
                {
                    69, 120, 105, 102, 0, 0
                };
            writer.
                Write(init);
            writer.
                Write(data);
            return stream.ToBytes();
        }
    }

    /// <summary>
    /// Builds an APP1 segment holding the XMP packet as UTF-8 after a null-terminated namespace
    /// string; namespaceSize counts that string with its terminator. The length field is the packet
    /// bytes plus 2 plus 29, and it is checked against 65533 minus 29, which is 65504. A 1000-byte
    /// packet gives a length of 1031 and passes. A 65500-byte packet gives 65531 and throws
    /// JpegException naming the limit.
    /// </summary>
    internal static byte[] SerializeXmpSegment(
        Aspose.PSD.Xmp.XmpPacketWrapper xmp)
    {
        if (xmp ==
            null)
        {
            throw new System.
                ArgumentNullException(
                    StringTable.
                        DecodeString(
                            2109614086));
        }

        //NOTE: start segment + length(2bytes) + namespace++0x00 + xmpStringLen
        const int
            namespaceSize =
                29;
        var
            xmpString =
                xmp.ToPacket();
        var
            bytes =
                System.Text.Encoding.
                    UTF8.
                    GetBytes(
                        xmpString);
        var
            length =
                bytes.
                    Length +
                2 // 2-bytes length value
                +
                namespaceSize; // namespace string in ASCII + 0x00 (NULL)
        int max = 65533 - namespaceSize;
        if (length >
            max)
        {
            throw new
                Aspose.PSD.CoreExceptions.
                ImageFormats.
                JpegException(
                    string.
                        Format(
                            StringTable.
                                DecodeString(
                                    2109614093),
                            max));
        }

        // The check above keeps length below the ushort maximum, so this cast cannot wrap.
        var
            size =
                (ushort)
                length;
        // The namespace is followed by a null byte, and namespaceSize stands for the encoded
        // length of both together.
        var
            @namespace =
                StringTable.
                    DecodeString(
                        2109635481) +
                '\0';
        var
            namespaceBytes =
                System.Text.Encoding.
                    UTF8.
                    GetBytes(
                        @namespace);
        using (
            var
                stream =
            new
                StreamContainer(
                new
                    MemoryStream(
                ),
                true))
        {
            // Open region/file segment
            var
                writer =
            new
                TiffStreamDataWriter(
                stream);
            //NOTE: start segment + length(2bytes) + namespace++0x00 + xmpStringLen
            var
                value =
            new
                byte[2]
                {
                    255, 225
                }; // marker and header
            writer.
                Write(
                    value);
            // The written length covers itself, the namespace and the packet, but not the two
            // marker bytes.
            writer.
                WriteUShort(
                    size);
            writer.
                Write(
                    namespaceBytes);
            writer.
                Write(
                    bytes);
            return stream.ToBytes();
        }
    }

    /// <summary>
    /// Writes a whole JPEG stream in a fixed order: start marker, JFIF, EXIF, XMP, comment,
    /// color-space markers, compressed image data, end marker. Metadata arrives as separate
    /// arguments, and SaveData passes the image's own blocks. The arguments can be changed:
    /// resolution settings overwrite the EXIF resolution, and YCCK output rewrites both profile
    /// properties of options. bounds selects the area of image to encode.
    /// </summary>
    internal static void SaveImage(
        RasterImage image,
        System.IO.Stream outStream,
        JFIFData jfif,
        JpegExifData exif,
        Aspose.PSD.Xmp.XmpPacketWrapper xmp,
        JpegOptions options,
        Rectangle bounds)
    {
        // The big-endian container carries the markers, metadata segments and encoder output. The
        // ICC profile and Adobe marker below are written to outStream directly.
        var stream = new BigEndianStreamContainer(outStream);

        WriteStartOfImage(stream);
        // Resolution settings override any resolution already in exif. X and Y are stored as whole
        // numbers over 1, so 300.6 becomes 300/1, and the unit is set as well. When exif is null,
        // a new block is created here, so EXIF is written even for an image that had none. When
        // exif is not null, the caller's block itself is changed.
        if (options.ResolutionSettings !=
            null)
        {
            if (exif ==
                null)
            {
                exif = new JpegExifData();
            }

            exif.XResolution =
                new
                    TiffRational(
                    (uint)
                    options.
                        ResolutionSettings.
                        HorizontalResolution,
                    1);
            exif.YResolution =
                new
                    TiffRational(
                    (uint)
                    options.
                        ResolutionSettings.
                        VerticalResolution,
                    1);
            switch (
                options.ResolutionUnit)
            {
                case
                ResolutionUnit
                    .None:

                    exif.
                        ResolutionUnit =
                        ExifUnit
                            .
                            None;

                    break;
                case
                ResolutionUnit
                    .Inch:

                    exif.
                        ResolutionUnit =
                        ExifUnit
                            .
                            Inch;

                    break;
                case
                ResolutionUnit
                    .Cm:

                    exif.
                        ResolutionUnit =
                        ExifUnit
                            .
                            Cm;

                    break;
                // A unit with no mapping throws NotSupportedException with the unit value appended
                // to the message.
                default:
                    throw new System
                        .NotSupportedException(
                            StringTable.
                                DecodeString(
                                    2109614174) +
                            options.
                                ResolutionUnit);
            }
        }

        // JFIF goes first among the metadata, directly after the start marker, and is skipped
        // entirely when null.
        if (jfif !=
            null)
        {
            JFIFData.WriteData(jfif, stream);
        }

        WriteExif(stream, exif);
        WriteXmp(stream, xmp);
        // WriteComment checks for empty text again. Here the check only avoids the call.
        if (!string.IsNullOrEmpty(
                options.Comment))
        {
            WriteComment(
                stream,
                options.Comment);
        }

        // YCCK output gets an ICC profile and an Adobe marker with color transform 2, which in the
        // Adobe marker convention marks YCCK data. RGB output gets the marker with transform 0,
        // meaning no color transform. Other color modes get neither.
        if (options.ColorType ==
            JpegCompressionColorMode
                .Ycck)
        {
            // This first choice of stream only selects which cache packet to lock. The stream
            // actually written is chosen again inside the lock, where the image's own destination
            // CMYK profile is also considered.
            var
                destination =
                    options.
                            CmykColorProfile !=
                        null
                        ? options.
                            CmykColorProfile.
                            Stream
                        : EmbeddedResourceSources
                            .CreateStreamSource()
                            .Stream;
            // ReadPacket is paired with WritePacket in the finally block, so the packet goes back
            // to the cache even when writing fails.
            var
                cachedDestination =
                    StreamCache.
                    GetInstance
                    (
                                    )
                                    .
                        ReadPacket(
                            destination);
            try
            {
                // Profile selection, profile writing and the options update all happen while
                // holding the packet's SyncRoot.
                lock
                    (cachedDestination
                        .
                        SyncRoot)
                {
                    // Priority order: the options' CMYK profile, then the destination CMYK profile
                    // of a JpegImage source, then the embedded default.
                    if (options.
                            CmykColorProfile !=
                        null)
                    {
                        destination =
                            options.
                                CmykColorProfile.
                                Stream;
                    }
                    else
                    {
                        JpegImage destImg;
                        if ((destImg =
                                image as
                                    JpegImage) !=
                            null &&
                            destImg.
                                GetDestinationCmykColorProfile() !=
                            null)
                        {
                            destination =
                                destImg.
                                    GetDestinationCmykColorProfile().
                                    Stream;
                        }
                        else
                        {
                            destination =
                                EmbeddedResourceSources
                                    .
                                    CreateStreamSource()
                                    .
                                    Stream;
                        }
                    }

                    // The profile goes out before the Adobe marker, and both come before the scan
                    // data written by the encoders below.
                    IccProfileReader.
                        WriteProfile(
                            destination,
                            outStream);
                    // Version 100, both flag values zero and transform 2.
                    var
                        marker =
                            new
                                AdobeMarker();
                    marker.Version(
                        100);
                    marker.Flags0(
                        0);
                    marker.Flags1(
                        0);
                    marker.
                        ColorTransform(
                            (byte)
                            2);
                    AdobeMarker.
                        Write(
                            outStream,
                            marker);
                    // Stores the chosen profile back into options. A later save with the same
                    // options therefore treats it as an explicit CMYK profile and skips the
                    // image's destination profile.
                    options.
                            CmykColorProfile =
                        new
                            StreamSource(
                                destination);
                    // An RGB profile is filled in from the alternate embedded source only when
                    // none was given.
                    if (options.
                            RgbColorProfile ==
                        null)
                    {
                        options.
                            RgbColorProfile =
                            EmbeddedResourceSources.CreateAltStreamSource();
                    }
                }
            }
            finally
            {
                StreamCache.
                    GetInstance(
                                )
                                .
                    WritePacket(
                                cachedDestination);
            }
        }

        else if (options.ColorType ==
                 JpegCompressionColorMode
                     .Rgb)
        {
            // Same marker fields as for YCCK except the transform value 0. No ICC profile is
            // written for RGB.
            var
                marker =
                    new
                        AdobeMarker();
            marker.Version(
                100);
            marker.Flags0(
                0);
            marker.Flags1(
                0);
            marker.
                ColorTransform(
                    (byte)
                    0);
            AdobeMarker.
                Write(
                    outStream,
                    marker);
        }

        // Baseline and Progressive share one multi-pass routine, while Lossless and JpegLs each
        // have a single-pass writer. Any other mode throws ArgumentException after the headers are
        // already written.
        switch (
            options.CompressionType)
        {
            case
            JpegCompressionMode
                .Baseline:
            case
            JpegCompressionMode
                .Progressive:

                SaveBaselineOrProgressive(
                    image,
                    options,
                    stream,
                    bounds);
                break;
            case
            JpegCompressionMode
                .Lossless:

                SaveLossless(
                    image,
                    options,
                    stream,
                    bounds);
                break;
            case
            JpegCompressionMode
                .JpegLs:

                SaveJpegLs(
                    image,
                    options,
                    stream,
                    bounds);
                break;
            default:
                throw new
                    System.
                        ArgumentException(
                        );
        }

        // The end marker is the last thing written to the container.
        WriteEndOfImage(stream);
    }

    /// <summary>
    /// Encodes the area in repeated passes, driven by the mode each pass reports. The first pass
    /// runs in OptimizeRd mode. When a pass reports OptimizeRd, its optimized quantization tables
    /// are kept and the next pass runs as SampleAc if RequiresOptimizedHuffman says so, otherwise
    /// as Optimize. A SampleAc pass keeps entropy tables for the next encoder, and a pass reporting
    /// Optimize ends the loop. Each pass builds a new encoder and scan encoder over the same stream
    /// and frame and reloads every pixel from the image.
    /// </summary>
    private static void SaveBaselineOrProgressive(
        RasterImage image,
        JpegOptions jpegOptions,
        BigEndianStreamContainer stream,
        Rectangle bounds)
    {
        var
            rawDataSettings =
                new
                    RawDataSettings();
        var
            rawDataFormat =
                GetPixelDataFormat(
                    jpegOptions.
                        ColorType,
                    (int)
                    jpegOptions.
                        BitsPerChannel);
        // The frame takes the full size of bounds, placed at the origin, even when bounds reaches
        // past the image; only the overlap is loaded below. For a 100×80 image and bounds at
        // (50,40) sized 100×100, the frame is 100×100 and imageBounds is 50×40 at (50,40).
        var
            frameBounds =
                new
                    Rectangle(
                        0,
                        0,
                        bounds.
                            Width,
                        bounds.
                            Height);
        // Carried between passes: filled after a SampleAc pass and handed to the next encoder.
        List<
            EntropyTable[]>
            acSample =
                null;
        // Filled after a pass that reports OptimizeRd and handed to every later scan encoder.
        Aspose.PSD.FileFormats.Jpeg.RdOptimizer
            .OptimizedQTables
                optimizedTables =
            null;
        // Mode for the coming pass. After each pass it is replaced by the mode the scan encoder
        // reports, then advanced by the branches at the end of the loop.
        EncodeMode
            nextIteration =
                EncodeMode
                    .OptimizeRd;
        var
            needResetTables =
                true;
        while (
            needResetTables)
        {
            using (
                var
                    jpegEncoder =
                        new
                            JpegEncoder(
                                frameBounds,
                                jpegOptions,
                                stream,
                                rawDataFormat,
                                nextIteration,
                                acSample,
                                image
                                    .
                                    GetProgressEventHandler()))
            {
                // The scan encoder receives the pixels in both loading paths and is the object
                // that reports the next mode and the optimized tables.
                var
                    dataLoader =
                        new
                            BaselineScanEncoder(
                                stream,
                                jpegOptions,
                                frameBounds,
                                rawDataFormat,
                                jpegEncoder,
                                nextIteration,
                                optimizedTables);
                rawDataSettings.
                        PixelDataFormat =
                    rawDataFormat;
                // When bounds lies fully outside the image, the intersection is empty, no pixels
                // are loaded, and the scan encoder is completed without data.
                var
                    imageBounds =
                        Rectangle.
                            Intersect(
                                image.Bounds,
                                bounds);

                if (imageBounds.
                            Width >
                        0 &&
                    imageBounds.
                            Height >
                        0)
                {
                    // The raw path needs raw data on the image and the same bits per pixel as the
                    // target format, and it is skipped for YCCK. Everything else goes through ARGB
                    // loading.
                    if (image.
                        IsRawDataAvailable &&
                        rawDataSettings.
                            PixelDataFormat.
                            BitsPerPixel ==
                        image.
                            RawDataFormat.
                            BitsPerPixel &&
                        jpegOptions.
                            ColorType !=
                        JpegCompressionColorMode
                            .
                            Ycck)
                        // do not use raw data because of possible channels remap
                    {
                        rawDataSettings.
                                ColorPalette =
                            null; // fix raw loading from indexed images
                        rawDataSettings.
                                CustomColorConverter =
                            image.
                                RawCustomColorConverter;
                        rawDataSettings.
                                FallbackIndex =
                            image.
                                RawFallbackIndex;
                        rawDataSettings.
                                IndexedColorConverter =
                            image.
                                RawIndexedColorConverter;
                        // Values per line across the full width of bounds, not the overlap: 640
                        // pixels wide with 3 channels gives 1920.
                        rawDataSettings.
                                LineSize =
                            bounds.Width *
                            rawDataSettings.
                                PixelDataFormat.
                                ChannelsCount;
                        // Wraps the scan encoder as the raw data target for the overlap. It is
                        // disposed before Complete runs below.
                        using (
                            var
                                dataLoader1 =
                            new
                                PartialRawDataWindow(
                                    image,
                                    rawDataSettings,
                                    bounds,
                                    dataLoader))
                        {
                            image.
                                LoadRawData(
                                    imageBounds,
                                    imageBounds,
                                    rawDataSettings,
                                    dataLoader1);
                        }
                    }
                    else
                    {
                        // Built over the scan encoder and the options. PartialRasterLoader sits in
                        // front of it and gets the image's palette for indexed sources.
                        var
                            argb32PixelLoader =
                                JpegPixelLoader.
                                    Create(
                                        dataLoader,
                                        jpegOptions);
                        using (
                            var
                                loader =
                            new
                                PartialRasterLoader(
                                    image,
                                    bounds,
                                    argb32PixelLoader,
                                    image.
                                        Palette))
                        {
                            IPartialArgb32PixelLoader
                                srcDataLoader =
                                    loader;
                            // The transparent key colour is replaced by the background colour,
                            // when the image has one, because JPEG has no transparency.
                            if (image.
                                    HasTransparentColor &&
                                image.
                                    HasBackgroundColor)
                            {
                                var
                                    srcTransparentColor =
                                        image.
                                            TransparentColor;
                                var
                                    colorKeyReplacer =
                                        new
                                            ColorKeyReplacer(
                                                srcTransparentColor
                                                    .ToArgb(),
                                                image.
                                                    BackgroundColor.
                                                    ToArgb(),
                                                srcDataLoader);
                                srcDataLoader =
                                    colorKeyReplacer;
                            }

                            // Alpha is preblended against white only when the options ask for it.
                            // The blend loader wraps whatever came before, including the key
                            // replacer, and the outermost wrapper is the one passed to
                            // LoadPartialArgb32Pixels.
                            if (image.
                                    HasAlpha &&
                                jpegOptions.
                                    PreblendAlphaIfPresent)
                            {
                                var
                                    backgroundBlendLoader =
                                        new
                                            BackgroundBlendLoader(
                                                Color.
                                                    White.
                                                    ToArgb(),
                                                srcDataLoader);
                                srcDataLoader =
                                    backgroundBlendLoader;
                            }

                            image.
                                LoadPartialArgb32Pixels(
                                    imageBounds,
                                    srcDataLoader);
                        }
                    }
                }

                // optimize is always true, so every pass is completed the same way. GetNextMode
                // then decides what the loop does next.
                if (dataLoader !=
                    null)
                {
                    var
                        optimize =
                            true;
                    dataLoader.Complete(
                            optimize);
                    nextIteration =
                        dataLoader.
                            GetNextMode();
                }

                if (nextIteration ==
                    EncodeMode
                        .OptimizeRd)
                {
                    optimizedTables =
                        dataLoader
                            .
                            GetOptimizedTables();
                    // Decides whether an extra sampling pass is needed before the final Optimize
                    // pass.
                    var
                        useStaticSample =
                            JpegEncoder
                                .
                                RequiresOptimizedHuffman(
                                    jpegOptions);
                    nextIteration =
                        useStaticSample
                            ? EncodeMode
                                .SampleAc
                            : EncodeMode
                                .Optimize;
                }

                else if (nextIteration ==
                         EncodeMode
                             .SampleAc)
                {
                    // Entropy tables from this pass's encoder are kept, and the next encoder is
                    // built with them.
                    acSample =
                        jpegEncoder
                            .CollectEntropyTables();
                    nextIteration =
                        EncodeMode
                            .Optimize;
                }
                else if (nextIteration ==
                         EncodeMode
                             .Optimize)
                {
                    // We have optimized tables, no need to generate more!
                    needResetTables =
                        false;
                }
            }
        }
    }

    /// <summary>
    /// Single-pass lossless encoding. Unlike the baseline routine, the frame is sized to the
    /// overlap of image and bounds, not to bounds. Pixel loading uses the same raw-or-ARGB choice
    /// and the same wrapper order as SaveBaselineOrProgressive, with PartialRawDataLoader as the
    /// final target inside a LoadContext that is disposed after loading.
    /// </summary>
    private static void SaveLossless(
        RasterImage image,
        JpegOptions jpegOptions,
        BigEndianStreamContainer stream,
        Rectangle bounds)
    {
        var
            rawDataSettings =
                new
                    RawDataSettings();
        IPartialArgb32PixelLoader
            argb32PixelLoader;
        // Only 2 to 8 bits per channel get past GetLosslessPixelDataFormat, so higher depths fail
        // here before any pixel is read.
        var
            rawDataFormat =
                GetLosslessPixelDataFormat(
                    jpegOptions.
                        ColorType,
                    jpegOptions.
                        BitsPerChannel);
        var
            imageBounds =
                Rectangle.
                    Intersect(
                        image
                            .Bounds,
                        bounds);
        // The context's rectangle starts at the origin and has the overlap size, which is what the
        // lossless frame describes.
        using (
            var
                loadContext =
            new
                LoadContext(
                    new
                        Rectangle(
                        new
                            Point(
                            0,
                            0),
                        imageBounds.
                            Size),
                    jpegOptions,
                    stream,
                    image
                        .
                        GetProgressEventHandler()))
        {
            // Target for both loading paths. It is created inside the context's using block, so
            // the context stays open for the whole load.
            var
                dataLoader =
            new
                PartialRawDataLoader(
                    stream,
                    rawDataFormat,
                    loadContext);
            rawDataSettings.
                    PixelDataFormat =
                rawDataFormat;
            if (imageBounds.
                        Width >
                    0 &&
                imageBounds.
                        Height >
                    0)
            {
                if (image.
                    IsRawDataAvailable &&
                    rawDataSettings.
                        PixelDataFormat.
                        BitsPerPixel ==
                    image.
                        RawDataFormat.
                        BitsPerPixel &&
                    jpegOptions.
                        ColorType !=
                    JpegCompressionColorMode
                        .Ycck)
                    // do not use raw data because of possible channels remap
                {
                    rawDataSettings.
                            ColorPalette =
                        null; // fix raw loading from indexed images
                    rawDataSettings.
                            CustomColorConverter =
                        image.
                            RawCustomColorConverter;
                    rawDataSettings.
                            FallbackIndex =
                        image.
                            RawFallbackIndex;
                    rawDataSettings.
                            IndexedColorConverter =
                        image.
                            RawIndexedColorConverter;
                    // As in the baseline routine, the line size uses the width of bounds, while
                    // the frame uses the overlap width.
                    rawDataSettings.
                            LineSize =
                        bounds.Width *
                        rawDataSettings.
                            PixelDataFormat.
                            ChannelsCount;
                    using (
                        var
                            dataLoader1 =
                        new
                            PartialRawDataWindow(
                                image,
                                rawDataSettings,
                                bounds,
                                dataLoader))
                    {
                        image.
                            LoadRawData(
                                imageBounds,
                                imageBounds,
                                rawDataSettings,
                                dataLoader1);
                    }
                }
                else
                {
                    var
                        pixelLoader =
                            JpegPixelLoader.
                                Create(
                                    dataLoader,
                                    jpegOptions);
                    using (
                        var
                            loader =
                        new
                            PartialRasterLoader(
                                image,
                                bounds,
                                pixelLoader,
                                image.
                                    Palette))
                    {
                        // The key replacer and the white-background blend wrap this loader in the
                        // same order as in the baseline routine.
                        argb32PixelLoader =
                            loader;
                        // The key colour is replaced only when the image also has a background
                        // colour.
                        if (image.
                                HasTransparentColor &&
                            image.
                                HasBackgroundColor)
                        {
                            var
                                srcTransparentColor =
                                    image.
                                        TransparentColor;
                            var
                                colorKeyReplacer =
                                    new
                                        ColorKeyReplacer(
                                            srcTransparentColor
                                                .ToArgb(),
                                            image.
                                                BackgroundColor
                                                .
                                                ToArgb(),
                                            argb32PixelLoader);
                            argb32PixelLoader =
                                colorKeyReplacer;
                        }

                        if (image.
                                HasAlpha &&
                            jpegOptions.
                                PreblendAlphaIfPresent)
                        {
                            var
                                backgroundBlendLoader =
                                    new
                                        BackgroundBlendLoader(
                                            Color.
                                                White
                                                .
                                                ToArgb(),
                                            argb32PixelLoader);
                            argb32PixelLoader =
                                backgroundBlendLoader;
                        }

                        image.
                            LoadPartialArgb32Pixels(
                                imageBounds,
                                argb32PixelLoader);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills JPEG-LS frame options from the overlap size and the JPEG-LS settings in the options,
    /// then loads pixels into a TiledRawDataLoader through the same raw-or-ARGB choice used by the
    /// other two routines.
    /// </summary>
    private static void SaveJpegLs(
        RasterImage image,
        JpegOptions jpegOptions,
        BigEndianStreamContainer stream,
        Rectangle bounds)
    {
        var
            rawDataFormat =
                GetJpegLsPixelDataFormat(
                    jpegOptions.
                        ColorType,
                    jpegOptions.
                        BitsPerChannel);
        var
            imageBounds =
                Rectangle.
                    Intersect(
                        image
                            .Bounds,
                        bounds);
        var
            frameInfo =
            new
                JpegLsEncoderOptions(
                );
        // Width and height come from the overlap, so an empty overlap gives a zero-sized frame.
        frameInfo.SetWidth(
            imageBounds
                .
                Width);
        frameInfo.SetHeight(
            imageBounds
                .Height);
        frameInfo.
            SetAllowedLossyError(
                jpegOptions
                    .
                    JpegLsAllowedLossyError);
        frameInfo.
            SetInterleaveMode(
                jpegOptions
                    .
                    JpegLsInterleaveMode);
        frameInfo.
            SetPreset(
                jpegOptions
                    .
                    JpegLsPreset);
        // The same BitsPerChannel value that GetJpegLsPixelDataFormat checked, so only 2 to 8
        // reach this point.
        frameInfo.
            SetBitsPerSample(
                (int)
                jpegOptions
                    .
                    BitsPerChannel);
        // The component count follows the pixel format chosen for the color mode, for example
        // three for RGB.
        frameInfo.
            SetComponentCount(
                rawDataFormat
                    .ChannelsCount);
        // The sampling arrays may be null, in which case every component gets factor 1. When
        // present, they are indexed per component, so each needs at least as many entries as there
        // are components. Three components with null arrays give factors {1,1,1}.
        var
            horizontalSampling =
                jpegOptions
                    .
                    HorizontalSampling;
        var
            verticalSampling =
                jpegOptions
                    .
                    VerticalSampling;
        var
            horizontalFactors =
            new
                byte[
                    frameInfo
                        .
                        GetComponentCount()];
        var
            verticalFactors =
            new
                byte[
                    frameInfo
                        .
                        GetComponentCount()];
        for (
            var
                component = 0;
            component <
            frameInfo
                .
                GetComponentCount();
            component++)
        {
            horizontalFactors[
                    component] =
                horizontalSampling ==
                null
                    ? (byte)
                    1
                    : horizontalSampling[
                        component];
            verticalFactors[
                    component] =
                verticalSampling ==
                null
                    ? (byte)
                    1
                    : verticalSampling[
                        component];
        }

        frameInfo.
            SetHorizontalSamplingFactors(
                horizontalFactors);
        frameInfo.
            SetVerticalSamplingFactors(
                verticalFactors);
        // Prepare runs after every setter, so it sees the final size, bit depth, component count
        // and factors.
        frameInfo.
            Prepare();
        // The frame rectangle starts at the origin with the overlap size, matching the width and
        // height set on frameInfo.
        using (
            var
                jpegLsCoder =
            new
                TiledRawDataLoader(
                    stream,
                    frameInfo,
                    new
                        Rectangle(
                            Point
                                .Empty,
                            imageBounds
                                .Size),
                    image
                        .
                        GetProgressEventHandler()))
        {
            var
                rawDataSettings =
                    new
                        RawDataSettings();
            rawDataSettings.
                    PixelDataFormat =
                rawDataFormat;
            if (imageBounds.
                        Width >
                    0 &&
                imageBounds.
                        Height >
                    0)
            {
                if (image.
                    IsRawDataAvailable &&
                    rawDataSettings.
                        PixelDataFormat.
                        BitsPerPixel ==
                    image.
                        RawDataFormat.
                        BitsPerPixel &&
                    jpegOptions.
                        ColorType !=
                    JpegCompressionColorMode
                        .Ycck)
                    // do not use raw data because of possible channels remap
                {
                    rawDataSettings.
                            ColorPalette =
                        null; // fix raw loading from indexed images
                    rawDataSettings.
                            CustomColorConverter =
                        image.
                            RawCustomColorConverter;
                    rawDataSettings.
                            FallbackIndex =
                        image.
                            RawFallbackIndex;
                    rawDataSettings.
                            IndexedColorConverter =
                        image.
                            RawIndexedColorConverter;
                    rawDataSettings.
                            LineSize =
                        bounds.Width *
                        rawDataSettings.
                            PixelDataFormat.
                            ChannelsCount;
                    using (
                        var
                            dataLoader =
                        new
                            PartialRawDataWindow(
                                image,
                                rawDataSettings,
                                bounds,
                                jpegLsCoder))
                    {
                        image.
                            LoadRawData(
                                imageBounds,
                                imageBounds,
                                rawDataSettings,
                                dataLoader);
                    }
                }
                else
                {
                    // Same ARGB chain as the other routines, ending at the JPEG-LS coder instead
                    // of a scan encoder.
                    var
                        argb32PixelLoader =
                            JpegPixelLoader.
                                Create(
                                    jpegLsCoder,
                                    jpegOptions);
                    using (
                        var
                            loader =
                        new
                            PartialRasterLoader(
                                image,
                                bounds,
                                argb32PixelLoader,
                                image.
                                    Palette))
                    {
                        IPartialArgb32PixelLoader
                            srcDataLoader =
                                loader;
                        if (image.
                                HasTransparentColor &&
                            image.
                                HasBackgroundColor)
                        {
                            var
                                srcTransparentColor =
                                    image.
                                        TransparentColor;
                            var
                                colorKeyReplacer =
                                    new
                                        ColorKeyReplacer(
                                            srcTransparentColor
                                                .ToArgb(),
                                            image.
                                                BackgroundColor
                                                .
                                                ToArgb(),
                                            srcDataLoader);
                            srcDataLoader =
                                colorKeyReplacer;
                        }

                        if (image.
                                HasAlpha &&
                            jpegOptions.
                                PreblendAlphaIfPresent)
                        {
                            var
                                backgroundBlendLoader =
                                    new
                                        BackgroundBlendLoader(
                                            Color.
                                                White
                                                .
                                                ToArgb(),
                                            srcDataLoader);
                            srcDataLoader =
                                backgroundBlendLoader;
                        }

                        image.
                            LoadPartialArgb32Pixels(
                                imageBounds,
                                srcDataLoader);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a color mode and depth to a pixel format for baseline or progressive output. It accepts
    /// only 8 or 12 as bitsPerPixel; any other depth throws NotSupportedException before the mode
    /// is looked at, and an unknown mode throws ArgumentOutOfRangeException. RawDataFormat and
    /// SaveBaselineOrProgressive both call it with the options' BitsPerChannel.
    /// </summary>
    private static PixelDataFormat GetPixelDataFormat(
        JpegCompressionColorMode
            colorMode,
        int bitsPerPixel)
    {
        switch (
            bitsPerPixel)
        {
            case
            8:
            case
            12:
                switch (
                    colorMode)
                {
                    case
                    JpegCompressionColorMode
                        .Grayscale:
                        return PixelDataFormat.
                            GetGrayscale(
                                bitsPerPixel);
                    case
                    JpegCompressionColorMode
                        .YCbCr:
                        return PixelDataFormat.
                            GetYCbCr(
                                bitsPerPixel);
                    case
                    JpegCompressionColorMode
                        .Cmyk:
                        return PixelDataFormat.
                            GetCmyk(
                                bitsPerPixel);
                    case
                    JpegCompressionColorMode
                        .Rgb:
                        return PixelDataFormat.
                            GetRgb(
                                bitsPerPixel);
                    case
                    JpegCompressionColorMode
                        .Ycck:
                        return PixelDataFormat.
                            GetYcck(
                                bitsPerPixel);
                    default:
                        throw new System
                            .
                            ArgumentOutOfRangeException(
                                StringTable.
                                    DecodeString(
                                        2109616052));
                }
            default:
                throw new
                    System.
                        NotSupportedException(
                            StringTable.
                                DecodeString(
                                    2109614205));
        }
    }

    /// <summary>
    /// The checks run in order. A value below 2 or above 16 throws one NotSupportedException, then
    /// 9 to 16 throws another, so only 2 to 8 reach the mode switch. For example, 12 fails at the
    /// second check and 1 at the first.
    /// </summary>
    private static PixelDataFormat GetLosslessPixelDataFormat(
        JpegCompressionColorMode
            colorMode,
        byte bitsPerPixel)
    {
        if (bitsPerPixel <
                2 ||
            bitsPerPixel >
            16)
        {
            throw new
                System.
                    NotSupportedException(
                        StringTable.
                            DecodeString(
                                2109616035));
        }

        if (bitsPerPixel >
            8)
        {
            throw new
                System.
                    NotSupportedException(
                        StringTable.
                            DecodeString(
                                2109616121));
        }

        switch (
            colorMode)
        {
            case
            JpegCompressionColorMode
                .Grayscale:
                return PixelDataFormat.
                    GetGrayscale(
                        bitsPerPixel);
            case
            JpegCompressionColorMode
                .YCbCr:
                return PixelDataFormat.
                    GetYCbCr(
                        bitsPerPixel);
            case
            JpegCompressionColorMode
                .Rgb:
                return PixelDataFormat.
                    GetRgb(
                        bitsPerPixel);
            case
            JpegCompressionColorMode
                .Cmyk:
                return PixelDataFormat.
                    GetCmyk(
                        bitsPerPixel);
            case
            JpegCompressionColorMode
                .Ycck:
                return PixelDataFormat.
                    GetYcck(
                        bitsPerPixel);
            default:
                throw new System
                    .
                    ArgumentOutOfRangeException(
                        StringTable.
                            DecodeString(
                                2109615926));
        }
    }

    /// <summary>
    /// Same range checks and mode mapping as GetLosslessPixelDataFormat, with its own messages.
    /// </summary>
    private static PixelDataFormat GetJpegLsPixelDataFormat(
        JpegCompressionColorMode
            colorMode,
        byte bitsPerPixel)
    {
        if (bitsPerPixel <
                2 ||
            bitsPerPixel >
            16)
        {
            throw new
                System.
                    NotSupportedException(
                        StringTable.
                            DecodeString(
                                2109615933));
        }

        if (bitsPerPixel >
            8)
        {
            throw new
                System.
                    NotSupportedException(
                        StringTable.
                            DecodeString(
                                2109615987));
        }

        switch (
            colorMode)
        {
            case
            JpegCompressionColorMode
                .Grayscale:
                return PixelDataFormat.
                    GetGrayscale(
                        bitsPerPixel);
            case
            JpegCompressionColorMode
                .YCbCr:
                return PixelDataFormat.
                    GetYCbCr(
                        bitsPerPixel);
            case
            JpegCompressionColorMode
                .Rgb:
                return PixelDataFormat.
                    GetRgb(
                        bitsPerPixel);
            case
            JpegCompressionColorMode
                .Cmyk:
                return PixelDataFormat.
                    GetCmyk(
                        bitsPerPixel);
            case
            JpegCompressionColorMode
                .Ycck:
                return PixelDataFormat.
                    GetYcck(
                        bitsPerPixel);
            default:
                throw new System
                    .
                    ArgumentOutOfRangeException(
                        StringTable.
                            DecodeString(
                                2109615802));
        }
    }

    /// <summary>
    /// Refreshes metadata first so the EXIF date stamp from UpdateMetadata is included. It then
    /// saves the whole image with its own JFIF, EXIF, XMP, options and bounds.
    /// </summary>
    protected override void
        SaveData(
            System.IO.Stream stream)
    {
        UpdateMetadata();
        SaveImage(this, stream,
            GetJfif(),
            GetExifData(),
            XmpData, jpegOptions,
            Bounds);
    }

    /// <summary>
    /// Stores the new size reported by Width and Height. Only the two fields change here.
    /// </summary>
    protected override void
        UpdateDimensions(
            int newWidth,
            int newHeight)
    {
        width =
            newWidth;
        height =
            newHeight;
    }

    /// <summary>
    /// Null EXIF writes nothing. Otherwise the full segment, marker included, is copied to the
    /// stream. Oversized data throws from SerializeExifSegment before any byte is written.
    /// </summary>
    private static void WriteExif(
        StreamContainer stream,
        JpegExifData exif)
    {
        if (exif ==
            null)
        {
            return;
        }

        var
            data =
                SerializeExifSegment(
                    exif);
        stream.
            Write(
                data,
                0,
                data.
                    Length);
    }

    /// <summary>
    /// Null XMP writes nothing. Otherwise the segment is built in memory first, so a packet over
    /// the limit throws before the output is touched.
    /// </summary>
    private static void WriteXmp(
        StreamContainer stream,
        Aspose.PSD.Xmp.XmpPacketWrapper xmp)
    {
        if (xmp ==
            null)
        {
            return;
        }

        var
            data =
                SerializeXmpSegment(
                    xmp);
        stream.
            Write(
                data,
                0,
                data.
                    Length);
    }

    /// <summary>
    /// The two-byte start-of-image marker 0xFFD8, written before any segment.
    /// </summary>
    private static void WriteStartOfImage(
        StreamContainer stream)
    {
        stream.
            WriteByte(
                255);
        stream.
            WriteByte(
                0xD8);
    }

    /// <summary>
    /// End-of-image marker 0xFFD9.
    /// </summary>
    private static void WriteEndOfImage(
        BigEndianStreamContainer outStream)
    {
        outStream.
            WriteByte(
                255);
        outStream.
            WriteByte(
                0xD9);
    }

    /// <summary>
    /// Builds a COM segment (marker 0xFFFE) from the UTF-8 text. The length field counts itself
    /// plus the text, so a 10-byte comment writes a length of 12. Text over 65533 bytes throws,
    /// since its length would exceed 65535. The segment is assembled in memory and then copied to
    /// the stream in one write.
    /// </summary>
    private static void WriteComment(
        StreamContainer stream,
        string comment)
    {
        if (string.IsNullOrEmpty(
                comment))
        {
            return;
        }

        var
            commentBytes =
                System.Text.Encoding.
                    UTF8.
                    GetBytes(
                        comment);
        if (commentBytes.Length > 65533)
            throw new
                Aspose.PSD.CoreExceptions.
                ImageFormats.
                JpegException(
                    "The image comment does not fit in one comment segment.");
        byte[]
            bytes;
        using (
            var
                memoryStream =
            new
                StreamContainer(
                new
                    System.IO.
                        MemoryStream(
                    ),
                true))
        {
            // Open region/file segment
            var
                writer =
            new
                TiffStreamDataWriter(
                memoryStream);
            //NOTE: start segment + length(2bytes) + comment + Strlen(comment)
            var
                value =
            new
                byte[2]
                {
                    255, 254
                }; // marker and header
            writer.
                Write(
                    value);
            writer.
                WriteUShort(
                    (ushort)(commentBytes
                        .
                        Length +
                        2));
            writer.
                Write(
                    commentBytes);
            bytes =
                memoryStream.
                    ToBytes();
        }

        stream.
            Write(
                bytes,
                0,
                bytes.
                    Length);
    }

    /// <summary>
    /// Reads the size from the wrapped image, so that image must be available as soon as the
    /// wrapper is built.
    /// </summary>
    private void Initialize(
        RasterImageWrapper
            dataLoader)
    {
        this.
            Initialize(
                dataLoader,
                dataLoader.
                    GetImage().
                    Width,
                dataLoader.
                    GetImage().
                    Height);
    }

    /// <summary>
    /// Shared set-up: installs the loader, the size and a fresh JpegOptions, replacing any options
    /// set before. A JpegRawDataLoader also supplies the compression type, per-component sampling
    /// factors and, for JPEG-LS, its allowed lossy error, interleave mode and preset. A
    /// RasterImageWrapper around a JpegImage supplies that image's EXIF, comment, JFIF and XMP.
    /// </summary>
    private void Initialize(
        Aspose.PSD.IRasterImageArgb32PixelLoader
            dataLoader,
        int width,
        int height)
    {
        this.
                DataLoader =
            dataLoader;

        this.
            width =
            width;
        this.
            height =
            height;

        this.
            jpegOptions =
            new
                JpegOptions(
            );

        if (dataLoader is JpegRawDataLoader loader)
        {
            if (loader.
                    GetCompressionMode() ==
                JpegCompressionMode
                    .JpegLs)
            {
                this.
                    jpegOptions.
                    JpegLsAllowedLossyError =
                    loader.
                        GetColorSpace().
                        GetJpegLsParameters().
                        AllowedLossyError;
                this.
                    jpegOptions.
                    JpegLsInterleaveMode =
                    (JpegLsInterleaveMode)
                    loader.
                        GetColorSpace().
                        GetJpegLsParameters().
                        InterleaveMode;
                this.
                    jpegOptions.
                    JpegLsPreset =
                    loader.
                        GetColorSpace().
                        GetJpegLsPreset();
            }

            // Each component record entry holds both factors. GetPackedHigh gives the horizontal
            // factor and GetPackedLow the vertical one, stored per component in record order.
            var
                factors =
                    loader.
                        GetColorSpace().
                        GetComponentRecord().
                        GetEntries();
            var
                horizontalSampling =
            new
                byte[
                    factors.
                        Length];
            var
                verticalSampling =
            new
                byte[
                    factors.
                        Length];
            for (
                var
                    i = 0;
                i <
                factors.Length;
                i++)
            {
                horizontalSampling[
                        i] =
                    factors[
                        i].
                        GetPackedHigh();
                verticalSampling[
                        i] =
                    factors[
                        i].
                        GetPackedLow();
            }

            this.
                jpegOptions.
                HorizontalSampling =
                horizontalSampling;
            this.
                jpegOptions.
                VerticalSampling =
                verticalSampling;
            this.
                jpegOptions.
                CompressionType =
                loader.
                    GetCompressionMode();
        }

        // Only metadata is taken from a JpegImage source. Its color type and compression settings
        // stay at the fresh defaults.
        if (dataLoader is RasterImageWrapper x)
        {
            if (x.
                    GetImage() !=
                null)
            {
                if (x.
                        GetImage()
                    is JpegImage
                        imgHost)
                {
                    this.
                        jpegOptions.
                        ExifData =
                        imgHost.
                            GetExifData();
                    this.
                        jpegOptions.
                        Comment =
                        imgHost.
                            GetComment();
                    this.
                        jpegOptions.
                        Jfif =
                        imgHost.
                            GetJfif();
                    this.
                        jpegOptions.
                        XmpData =
                        imgHost.
                            XmpData;
                }
            }
        }
    }

    /// <summary>
    /// Builds an image over an existing loader, with the color mode derived from pixelFormat.
    /// Unsupported formats throw from the private constructor.
    /// </summary>
    internal static JpegImage Create(
        int width,
        int height,
        PixelFormat pixelFormat,
        IRasterImageArgb32PixelLoader dataLoader) =>
        new JpegImage(width, height, pixelFormat, dataLoader);
}
