/*
 * Gathers small helpers used in metafile handling. A hue band record reads and writes seven
 * big-endian 16-bit values and tests values against borders that may wrap past 360. A WMF header's
 * size setters write through a special header, and IsValid checks its field combinations. Two
 * providers each return a new builder, and an in-memory 32-bit raster keeps width times height
 * ints, copying regions in and out through PixelCompositor. The band keeps its stored borders
 * ascending by adding 360 where needed, while its getters report them modulo 360.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Emf;

internal sealed class ColorBand
{
    /// <summary>
    /// Stored border values may exceed 360 after UpdateBorders; only the getters reduce them.
    /// </summary>
    private short _mostLeftBorder;
    private short _leftBorder;
    private short _rightBorder;
    private short _mostRightBorder;
    private short _hue;
    private short _saturation;
    private short _lightness;

    public ColorBand()
    {
        this.Hue = 0;
        this.Saturation = 0;
        this.Lightness = 0;
    }

    public ColorBand(byte[] data)
    {
        // Requires exactly 14 bytes, holding seven big-endian shorts in the order WriteTo writes
        // them.
        if (data.Length != 14)
        {
            throw new ResourceException2("data length must be equal to " + GetType());
        }

        // Borders are set from most left to most right, and each setter runs UpdateBorders. For
        // example, 350, 10, 20, 30 end up stored as 350, 370, 380, 390.
        this.MostLeftBorder = ByteOrderConverter.ReadInt16BigEndian(data, 0);
        this.LeftBorder = ByteOrderConverter.ReadInt16BigEndian(data, 2);
        this.RightBorder = ByteOrderConverter.ReadInt16BigEndian(data, 4);
        this.MostRightBorder = ByteOrderConverter.ReadInt16BigEndian(data, 6);
        this.Hue = ByteOrderConverter.ReadInt16BigEndian(data, 8);
        this.Saturation = ByteOrderConverter.ReadInt16BigEndian(data, 10);
        this.Lightness = ByteOrderConverter.ReadInt16BigEndian(data, 12);
    }

    public short Hue { get => this._hue; set => this._hue = value; }

    public short Saturation { get => this._saturation; set => this._saturation = value; }

    public short Lightness { get => this._lightness; set => this._lightness = value; }

    public short MostLeftBorder
    {
        get
        {
            // Reports the stored value modulo 360, so 370 reads as 10; the band tests use the raw
            // field instead.
            return (short)(this._mostLeftBorder % 360);
        }
        set
        {
            this._mostLeftBorder = value;
            this.UpdateBorders();
        }
    }

    public short LeftBorder
    {
        get
        {
            return (short)(this._leftBorder % 360);
        }

        set
        {
            this._leftBorder = value; this.UpdateBorders();
        }
    }

    public short RightBorder
    {
        get
        {
            return (short)(this._rightBorder % 360);
        }

        set
        {
            this._rightBorder = value; this.UpdateBorders();
        }
    }

    public short MostRightBorder
    {
        get
        {
            return (short)(this._mostRightBorder % 360);
        }

        set
        {
            this._mostRightBorder = value; this.UpdateBorders();
        }
    }

    public bool IsInFirstBand(double hue)
    {
        // Accepts the value directly or, for a band that crosses 360, as value + 360. For example,
        // band 350 to 390 takes hue 20 through 380.
        if (!((hue >= this._mostLeftBorder) && (hue <= this._mostRightBorder)) &&
            !((hue + 360 >= this._mostLeftBorder) && (hue + 360 <= this._mostRightBorder)))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool IsInSecondBand(double saturation)
    {
        // Same wrap-around test as IsInFirstBand, against the inner left and right borders.
        if (!((saturation >= this._leftBorder) && (saturation <= this._rightBorder)) &&
            !((saturation + 360 >= this._leftBorder) && (saturation + 360 <= this._rightBorder)))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public double GetBandPosition(double hue)
    {
        // Picks the nearer outer border by modular distance (C# % keeps the dividend's sign, hence
        // Math.Abs). It returns the offset over that side's ramp width. For example, in band 350,
        // 370, 380, 390, hue 355 is 5 from the left against 35 from the right, giving 5 / 20 =
        // 0.25.
        if (Math.Abs ((hue - this._mostLeftBorder) % 360) <= Math.Abs((this._mostRightBorder - hue) % 360))
        {
            return (((hue - this._mostLeftBorder + 360) % 360) / (this._leftBorder - this._mostLeftBorder));
        }
        else
        {
            return (((this._mostRightBorder - hue + 360) % 360) / (this._mostRightBorder - this._rightBorder));
        }
    }

    public void WriteTo(StreamContainer stream)
    {
        // Writes in the constructor's order; borders go through the getters, so wrapped values are
        // written modulo 360.
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.MostLeftBorder));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.LeftBorder));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.RightBorder));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.MostRightBorder));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Hue));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Saturation));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Lightness));
    }

    private void UpdateBorders()
    {
        // Each check adds 360 at most once, keeping the raw borders in ascending order for the
        // band tests.
        if (this._leftBorder < this._mostLeftBorder)
        {
            this._leftBorder += 360;
        }

        if (this._rightBorder < this._leftBorder)
        {
            this._rightBorder += 360;
        }

        if (this._mostRightBorder < this._rightBorder)
        {
            this._mostRightBorder += 360;
        }
    }
}

/// <summary>
/// Wmf file header.
/// </summary>
internal sealed class WmfHeader : MetaObject
{
    private short _fileType;
    private short _headerSize;
    private short _version;
    private long _fileSize;
    private int _numOfObjects;
    private long _maxRecordSize;
    private short _noParameters;
    private ImageHeader3 _specialHeader;
    private bool _isSpecialHeader;

    public WmfHeader()
    {
        // Gives a special header with resolution 96; IsSpecialHeader stays false and the other
        // fields keep their defaults.
        this.SpecialHeader = new ImageHeader3();
        this.SpecialHeader.SetResolution((int)(Math.Round(96d)));
    }

    public WmfHeader(int width, int height)
    {
        this.IsSpecialHeader = true;

        ImageHeader3 header = new ImageHeader3();
        header.Inch = 96;
        header.SetResolution((int)(Math.Round(96d)));
        // SpecialHeader must be assigned before Width and Height, because their setters write
        // through it.
        this.SpecialHeader = header;

        this.Width = width;
        this.Height = height;

        // FileSize stays 0 here, so IsValid returns false for this FileType until FileSize is set.
        this.FileType = 1;
        this.MaxRecordSize = 0;
        this.NumOfObjects = 0;
        this.HeaderSize = 9;
        this.Version = 0x300;
    }

    public short FileType { get => this._fileType; set => this._fileType = value; }

    public short HeaderSize { get => this._headerSize; set => this._headerSize = value; }

    public short Version { get => this._version; set => this._version = value; }

    public long FileSize { get => this._fileSize; set => this._fileSize = value; }

    public int NumOfObjects { get => this._numOfObjects; set => this._numOfObjects = value; }

    public long MaxRecordSize { get => this._maxRecordSize; set => this._maxRecordSize = value; }

    public short NoParameters { get => this._noParameters; set => this._noParameters = value; }

    public ImageHeader3 SpecialHeader { get => this._specialHeader; set => this._specialHeader = value; }

    public bool IsSpecialHeader { get => this._isSpecialHeader; set => this._isSpecialHeader = value; }

    public int Width
    {
        get
        {
            // The getter reads the pixel size. The setter converts pixels with ToUnits and updates
            // both the canvas width and the frame width, keeping the frame's origin and height.
            return this.SpecialHeader.CanvasSizeInPixels.Width;
        }

        set
        {
            this.SpecialHeader.CanvasSize = new Size(this.SpecialHeader.ToUnits(value), this.SpecialHeader.CanvasSize.Height);
            this.SpecialHeader.Frame = new Rectangle(this.SpecialHeader.Frame.Left, this.SpecialHeader.Frame.Top, this.SpecialHeader.ToUnits(value), this.SpecialHeader.Frame.Height);
        }
    }

    public int Height
    {
        get
        {
            return this.SpecialHeader.CanvasSizeInPixels.Height;
        }

        set
        {
            this.SpecialHeader.CanvasSize = new Size(this.SpecialHeader.CanvasSize.Width, this.SpecialHeader.ToUnits(value));
            this.SpecialHeader.Frame = new Rectangle(this.SpecialHeader.Frame.Left, this.SpecialHeader.Frame.Top, this.SpecialHeader.Frame.Width, this.SpecialHeader.ToUnits(value));
        }
    }

    public bool IsValid(bool checkChecksum)
    {
        // FileType 1 or 2 also needs HeaderSize 9, NoParameters 0 and a positive FileSize.
        // FileType 0 is valid only with a special header, and any other type fails.
        bool result = (this.FileType == 1) || (this.FileType == 2);
        if (this.FileType == 0)
        {
            result = this.IsSpecialHeader;
        }
        else
        {
            result &= this.HeaderSize == 9;
            result &= this.NoParameters == 0;
            result &= this.FileSize > 0;
        }

        if (result && checkChecksum && this.IsSpecialHeader)
        {
            // The checksum is only checked for a special header when requested; a mismatch throws
            // ImageLoadException instead of returning false.
            result &= this.SpecialHeader.VerifyChecksum();
            if (!result)
            {
                throw new ImageLoadException("WmfPlaceableHeader has wrong checksum: " + this.SpecialHeader.Checksum);
            }
        }

        return result;
    }
}

internal sealed class EntLoaderFactory : IBuilderProvider
{
    /// <summary>
    /// Each call returns a new BlockVisibilityFilter.
    /// </summary>
    public EntityWithChildren GetBuilder()
    {
        return new BlockVisibilityFilter();
    }
}

internal sealed class EeiLoaderFactory : IBuilderProvider
{
    /// <summary>
    /// Each call returns a new MLeaderContextObject.
    /// </summary>
    public EntityWithChildren GetBuilder()
    {
        return new MLeaderContextObject();
    }
}

internal sealed class BufferedArgbImage : RasterImage, IPartialArgb32PixelLoader, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IPixelWriter
{
    /// <summary>
    /// Row-sized blocks of width times height ints; IsCached reports true for this in-memory store.
    /// </summary>
    private int[] pixels;
    private int width;
    private int height;

    public BufferedArgbImage(RasterImage baseImage, Rectangle rectangle) : this(rectangle.Width, rectangle.Height)
    {
        // Only the rectangle's size is used; the pixels come from baseImage through
        // FillPixelsProcessor.
        this.FillPixels(baseImage);
    }

    public BufferedArgbImage(RasterImage baseImage, int width, int height) : this(width, height )
    {
        this.FillPixels(baseImage);
    }

    public BufferedArgbImage(int width, int height)
    {
        // The fields must be set before InitializeData, because the Width and Height properties
        // read them.
        this.width = width;
        this.height = height;
        this.InitializeData();
    }

    public override int BitsPerPixel { get { return 32; } }

    public override int Width { get { return this.width; } }

    public override int Height { get { return this.height; } }

    internal override void FillPixels(int fillColor)
    {
        // Sets every pixel to fillColor, then removes this image from BoundsCache.
        Array.Fill(this.pixels, fillColor);
        BoundsCache.RemoveBounds(this);
    }

    public void Process(Rectangle rectangle, int[] data, Point dataPoint, Point destPoint)
    {
        // The data must cover exactly the rectangle's area, otherwise ResourceException2 is
        // thrown.
        if (data.Length != rectangle.Width * rectangle.Height)
        {
            throw new ResourceException2("Wrong size of source data");
        }

        // The requested rectangle is clipped to the image bounds before PixelCompositor.CopyRegion
        // runs on the pixel array and data.
        var sourceRectangle = Rectangle.Intersect(this.Bounds, rectangle);
        PixelCompositor.CopyRegion(
            this.pixels,
            this.Bounds,
            data,
            sourceRectangle);
    }

    /// <inheritdoc />
    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        // A rectangle-sized buffer goes through this image's Process, then is passed to the loader
        // with the rectangle's corners.
        var values = new int[rectangle.Width * rectangle.Height];
        this.Process(rectangle, values, new Point(this.Bounds.Left, this.Bounds.Top), new Point(this.Bounds.Right, this.Bounds.Bottom));
        loader.Process(rectangle, values, new Point(rectangle.Left, rectangle.Top), new Point(rectangle.Right, rectangle.Bottom));
    }

    private protected override void ReadPixels(Rectangle rectangle, int[] pixels)
    {
        // Only rows that intersect the requested rectangle are copied between the pixel array and
        // the caller's array.
        PixelCompositor.CopyIntersectingRows(this.pixels, this.Bounds, pixels, rectangle);
    }

    private void InitializeData()
    {
        this.pixels = new int[this.Width * this.Height];
    }

    private void FillPixels(RasterImage baseImage)
    {
        // The processor receives this image as its target and fills its pixels from baseImage.
        new WmfRecordHandler.FillPixelsProcessor(baseImage, this).Execute();
    }

    public override bool IsCached { get { return true; } }
}
