/// <summary>
/// Converts and copies pixel, record and image data for a graphics library, as a group of small
/// unrelated types. A CMYK decoder gathers four input bytes per pixel and emits three output bytes.
/// Handlers read and write one EMF round-rectangle record and one WMF DIB pattern brush in a fixed
/// field order. A pattern tile is scaled once when it is built and then repeated into each area it
/// is asked to fill. Static helpers cover integer alignment, clamping, filling, swapping and matrix
/// scale, and an image record guards each field with its own lock and compares, hashes and
/// deep-copies by content.
/// </summary>
internal sealed class CmykPixelConverter : PixelDecoder
{
    /// <summary>
    /// Holds the four component values of the current pixel, each scaled to 0..1 by dividing by
    /// 255.
    /// </summary>
    private readonly double[] components = new double[4];
    public CmykPixelConverter()
    {
    }
    public override SelneNo.PixelDataFormat GetPixelFormat()
    {
        return SelneNo.PixelDataFormat.Cmyk;
    }
    /// <summary>
    /// Returns how many bytes it wrote to destination: 0 while a pixel is still incomplete, 3 once
    /// its fourth byte arrives. The inherited currentByte tracks the position within the pixel
    /// across calls, so bytes must arrive in pixel order.
    /// </summary>
    public override int DecodeByte(byte value, byte[] destination, int offset)
    {
        byte index = currentByte;
        currentByte = (byte)(index + 1);
        components[index] = value / 255d;
        if (currentByte != 4)
        {
            return 0;
        }

        // The first byte received is passed as the last argument and bytes two to four fill the
        // first three.
        int argb = ColorConversion5.CmykToArgb(components[1], components[2], components[3], components[0]);
        // Only the low 24 bits are written, high byte first, so an argb of 0xFF102030 writes 0x10,
        // 0x20, 0x30 and drops the top byte; destination needs room at offset to offset+2.
        destination[offset++] = (byte)(argb >> 16);
        destination[offset++] = (byte)(argb >> 8);
        destination[offset] = (byte)argb;
        // Resetting the position lets the next call start a new pixel at slot 0.
        currentByte = 0;
        return 3;
    }
}
/// <summary>
/// Holds an integer counter that starts at zero and is only readable from outside the class.
/// </summary>
[Tag]
internal sealed class CounterState : ParameterBag
{
    private int counter;
    public CounterState()
    {
        SetCounter(0);
        // Stores a new empty list under a decoded key through the inherited SetValue.
        SetValue(StringDecoder.DecodeString(312899007), new System.Collections.Generic.List<object>());
    }
    public int GetCounter()
    {
        return counter;
    }
    private void SetCounter(int value)
    {
        counter = value;
    }
}
internal sealed class EmfRoundRectHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Replaces the generic record passed in with a round-rectangle record built from it, then
    /// reads the bounding box and the corner size in that order.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfRoundRect roundRect = new SelneNo.FileFormats.Emf.Emf.Records.EmfRoundRect(record);
        roundRect.Box = RectangleIO.ReadRectangle(reader);
        roundRect.Corner = SizeSerializer.ReadSize(reader);
        record = roundRect;
        return true;
    }
    /// <summary>
    /// Writes the same two fields in the same order as ReadRecord, so a written record reads back
    /// unchanged.
    /// </summary>
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder config)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfRoundRect roundRect = record as SelneNo.FileFormats.Emf.Emf.Records.EmfRoundRect;
        RectangleIO.WriteRectangle(writer, roundRect.Box);
        SizeSerializer.WriteSize(writer, roundRect.Corner);
    }
}
internal sealed class WmfDibPatternBrushHandler : GraphicObjectRecordHandler
{
    /// <summary>
    /// Throws ArgumentException when the object is not a DIB pattern brush, before anything is read
    /// from the stream.
    /// </summary>
    public override void Apply(SelneNo.FileFormats.Wmf.Objects.WmfObject graphicObject, WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfDibCreatePatternBrush brush = graphicObject as SelneNo.FileFormats.Wmf.Objects.WmfDibCreatePatternBrush;
        if (brush == null)
        {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + graphicObject.GetType().Name);
        }

        // The base fields are read first, so the brush fields below start where the base read
        // leaves the stream.
        base.Apply(graphicObject, reader, record);
        // Style and color usage are each one 16-bit word and are cast straight to their enums
        // without a range check.
        brush.Style = (SelneNo.FileFormats.Wmf.Consts.WmfBrushStyle)reader.ReadUInt16();
        brush.ColorUsage = (SelneNo.FileFormats.Wmf.Consts.WmfColorUsageEnum)reader.ReadUInt16();
        brush.SourceBitmap = new SelneNo.FileFormats.Wmf.Objects.WmfDeviceIndependentBitmap();
        // The bitmap is read with the color usage just read and the record size.
        WmfDibSerializer.ReadDeviceIndependentBitmap(brush.SourceBitmap, reader, brush.ColorUsage, record.Size);
    }
    /// <summary>
    /// Writes style, color usage and then the bitmap, in the order Apply reads them.
    /// </summary>
    public override void Write(SelneNo.FileFormats.Wmf.Objects.WmfObject graphicObject, BinaryStreamWriter writer)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfDibCreatePatternBrush brush = graphicObject as SelneNo.FileFormats.Wmf.Objects.WmfDibCreatePatternBrush;
        if (brush == null)
        {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + graphicObject.GetType().Name);
        }

        writer.WriteWord((int)brush.Style);
        writer.WriteWord((int)brush.ColorUsage);
        WmfDibSerializer.WriteDeviceIndependentBitmap(brush.SourceBitmap, writer);
    }
}
/// <summary>
/// Opt-in serialization means only the private fields marked as JSON properties are saved and
/// restored; each has a plain getter and setter.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class RawDecodingParams
{
    [Newtonsoft.Json.JsonPropertyAttribute]
    private uint mixGreen;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int rawColor;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private uint zeroIsBad;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private ushort shrink;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private ushort fujiWidth;
    public uint GetMixGreen()
    {
        return mixGreen;
    }
    public void SetMixGreen(uint value)
    {
        mixGreen = value;
    }
    public int GetRawColor()
    {
        return rawColor;
    }
    public void SetRawColor(int value)
    {
        rawColor = value;
    }
    public uint GetZeroIsBad()
    {
        return zeroIsBad;
    }
    public void SetZeroIsBad(uint value)
    {
        zeroIsBad = value;
    }
    public ushort GetShrink()
    {
        return shrink;
    }
    public void SetShrink(ushort value)
    {
        shrink = value;
    }
    public ushort GetFujiWidth()
    {
        return fujiWidth;
    }
    public void SetFujiWidth(ushort value)
    {
        fujiWidth = value;
    }
}
/// <summary>
/// Fills requested areas by repeating one pattern tile, after scaling it once when the object is
/// built.
/// </summary>
[Tag]
internal sealed class PatternBrushTile : IRegionInvalidator
{
    private readonly IPixelWriter pixelWriter;
    private readonly int[] tilePixels;
    private IPatternFill pattern;
    private SelneNo.Rectangle bounds;
    private int tileWidth;
    private int tileHeight;
    /// <summary>
    /// Scale is a percentage: 50 gives 0.5, so a 10x7 pattern becomes a tile of Round(5) by
    /// Round(3.5), that is 5x4, since Math.Round rounds halves to even.
    /// </summary>
    private PatternBrushTile(IPixelWriter pixelWriter, SelneNo.Rectangle bounds, IPatternFill pattern, SelneNo.ResizeType resizeType)
    {
        this.pixelWriter = pixelWriter;
        this.pattern = pattern;
        this.bounds = bounds;
        BufferedArgbImage image;
        double scale = this.pattern.Scale / 100d;
        tileWidth = (int)System.Math.Round(pattern.PatternWidth * scale);
        tileHeight = (int)System.Math.Round(pattern.PatternHeight * scale);
        if (System.Math.Abs(scale - 1d) > 0.0001)
        {
            ResizeLoaderBase resizer;
            PartialArgb32Loader2 pixelLoader;
            SelneNo.Rectangle tileRect = new SelneNo.Rectangle(0, 0, tileWidth, tileHeight);
            image = new BufferedArgbImage(tileRect);
            try
            {
                PartialArgbPixelLoader loader = new PartialArgbPixelLoader(image);
                // The resizer writes resampled pixels through the loader into a buffered image of
                // tile size, and the pixels are read back out of that image.
                resizer = ResizeLoaderBase.CreateResizer(resizeType, pattern.PatternWidth, pattern.PatternHeight, tileWidth, tileHeight, image.BackgroundColor, loader, image.cwen());
                try
                {
                    tilePixels = new int[tileWidth * tileHeight];
                    SelneNo.Rectangle sourceRect = new SelneNo.Rectangle(0, 0, this.pattern.PatternWidth, this.pattern.PatternHeight);
                    resizer.Process(sourceRect, this.pattern.PatternData, default(SelneNo.Point), new SelneNo.Point(sourceRect.Width, sourceRect.Height));
                    pixelLoader = new PartialArgb32Loader2();
                    image.LoadPartialArgb32Pixels(tileRect, pixelLoader);
                    tilePixels = pixelLoader.GetPixels();
                    // Returning here skips the plain copy below; both finally blocks still run and
                    // dispose the resizer and the image.
                    return;
                }
                finally
                {
                    if (resizer != null)
                    {
                        ((System.IDisposable)resizer).Dispose();
                    }
                }
            }
            finally
            {
                ((System.IDisposable)image).Dispose();
            }
        }

        tilePixels = ArrayUtils2.CloneInts(this.pattern.PatternData);
    }
    /// <summary>
    /// Builds one buffer the size of the area, copies tile pixels into it by wrapping row and
    /// column indexes, and hands it to the pixel writer.
    /// </summary>
    public void Invalidate(SelneNo.Rectangle area)
    {
        int width, y, x;
        int[] pixels = new int[area.Height * area.Width];
        width = tileWidth;
        int height = tileHeight;
        // With a zero-sized tile the loops are skipped and the area is written as all zeros.
        if (width > 0)
        {
            if (height > 0)
            {
                // Subtracting the offset shifts where the tile starts: with width 4 and
                // HorizontalOffset 1, shiftX is 3, so x=0 reads tile column 3 and x=1 wraps to
                // column 0.
                int shiftX = width - pattern.HorizontalOffset;
                int shiftY = height - pattern.VerticalOffset;
                int[] tile = tilePixels;
                for (y = 0; y < area.Height; y++)
                {
                    int tileRow = System.Math.Abs(shiftY + y) % height;
                    for (x = 0; x < area.Width; x++)
                    {
                        int tileColumn = System.Math.Abs(shiftX + x) % width;
                        pixels[y * area.Width + x] = tile[tileRow * width + tileColumn];
                    }
                }
            }
        }

        pixelWriter.SaveArgb32Pixels(area, pixels);
    }
}
/// <summary>
/// Provides small numeric, array and swap helpers.
/// </summary>
internal static class MathUtil
{
    /// <summary>
    /// Rounds up to a multiple of alignment, which must be a power of two for the mask to work:
    /// AlignUp(13, 8) is (13+7) &amp; ~7 = 16.
    /// </summary>
    public static int AlignUp(int value, int alignment)
    {
        return (value + alignment - 1) & ~(alignment - 1);
    }
    /// <summary>
    /// Returns the floor of the base-2 logarithm, so 10 gives 3 and 0 gives 0; a negative input is
    /// read as a large unsigned value.
    /// </summary>
    public static int Log2(int value)
    {
        return System.Numerics.BitOperations.Log2((uint)value);
    }
    public static byte ClampToByte(double value)
    {
        return (byte)Clamp(value, 0, 255);
    }
    /// <summary>
    /// Values inside the range are truncated toward zero, so 3.7 gives 3 and 255.9 gives 255;
    /// ClampToByte relies on this.
    /// </summary>
    public static int Clamp(double value, int min, int max)
    {
        if (value < min)
        {
            return min;
        }

        if (value > max)
        {
            return max;
        }

        return (int)value;
    }
    public static double Clamp(double value, double min, double max)
    {
        if (value < min)
        {
            return min;
        }

        if (value > max)
        {
            return max;
        }

        return value;
    }
    /// <summary>
    /// Rounds a positive quotient up: CeilDiv(10, 4) is 13 / 4 = 3.
    /// </summary>
    public static int CeilDiv(int value, int divisor)
    {
        return (value + divisor - 1) / divisor;
    }
    /// <summary>
    /// A count of -1 fills from start to the end of the list; with createNew set, value is ignored
    /// and each slot gets its own new instance, which needs a parameterless constructor.
    /// </summary>
    public static void FillList<T>(System.Collections.Generic.IList<T> list, T value, bool createNew, int start, int count)
    {
        for (int end = count == -1 ? list.Count : count + start, i = start; i < end; i++)
        {
            if (createNew)
            {
                list[i] = System.Activator.CreateInstance<T>();
            }
            else
            {
                list[i] = value;
            }
        }
    }
    public static void Fill<T>(T[] array, T value, bool createNew, int start, int count)
    {
        for (int end = count == -1 ? array.Length : count + start, i = start; i < end; i++)
        {
            if (createNew)
            {
                array[i] = System.Activator.CreateInstance<T>();
            }
            else
            {
                array[i] = value;
            }
        }
    }
    public static void Fill<T>(T[] array, T value, bool createNew, int start)
    {
        Fill<T>(array, value, createNew, start, -1);
    }
    public static void Fill<T>(T[] array, T value, bool createNew)
    {
        Fill<T>(array, value, createNew, 0, -1);
    }
    public static void Fill<T>(T[] array, T value)
    {
        Fill<T>(array, value, false, 0, -1);
    }
    public static int Max(int first, int second)
    {
        if (second > first)
        {
            return second;
        }

        return first;
    }
    public static int Min(int first, int second)
    {
        if (second > first)
        {
            return first;
        }

        return second;
    }
    public static T[] CloneArray<T>(T[] source)
    {
        T[] copy = new T[source.Length];
        System.Array.Copy(source, copy, source.Length);
        return copy;
    }
    /// <summary>
    /// Math.Round with no mode rounds midpoints to even.
    /// </summary>
    public static double RoundSixDecimals(double value)
    {
        return System.Math.Round(value, 6);
    }
    public static void Swap(ref byte first, ref byte second)
    {
        byte temp = second;
        second = first;
        first = temp;
    }
    public static void Swap(ref int first, ref int second)
    {
        int temp = second;
        second = first;
        first = temp;
    }
    /// <summary>
    /// Swaps a range of bytes between the two collections; a count of -1 uses the whole length of
    /// first, whatever firstIndex is.
    /// </summary>
    public static void SwapRanges(byte[] first, System.Collections.Generic.IList<byte> second, int firstIndex, int secondIndex, int count)
    {
        int length = count != -1 ? count : first.Length;
        byte[] temp = new byte[length];
        // The second range is saved to a temporary array first, so overwriting it with first's
        // bytes on the next line does not lose it.
        ArrayUtils.CopyElements<byte>(second, secondIndex, temp, 0L, length);
        ArrayUtils.CopyElements<byte>(first, firstIndex, second, secondIndex, length);
        System.Array.Copy(temp, 0, first, firstIndex, length);
    }
    public static void Swap(ref IndexPair first, ref IndexPair second)
    {
        IndexPair temp = second;
        second = first;
        first = temp;
    }
}
internal static class MatrixHelper2
{
    /// <summary>
    /// Maps (0,0) and (1,1) through the matrix and takes the absolute differences, so translation
    /// cancels out: a scale of 2 by 3 gives 2 and 3.
    /// </summary>
    public static void GetScale(SelneNo.Matrix matrix, out float scaleX, out float scaleY)
    {
        SelneNo.PointF[] points = new SelneNo.PointF[2];
        points[0] = SelneNo.PointF.Empty;
        points[1] = new SelneNo.PointF(1f, 1f);
        matrix.TransformPoints(points);
        scaleX = System.Math.Abs(points[1].X - points[0].X);
        scaleY = System.Math.Abs(points[1].Y - points[0].Y);
    }
    /// <summary>
    /// Passes the six elements in the order M11, M12, M21, M22, M31, M32.
    /// </summary>
    public static TransformMatrix ToAffine(SelneNo.Matrix matrix)
    {
        return new TransformMatrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
    }
}
/// <summary>
/// Holds an image id, color map bytes and image bytes; only the three data fields take part in JSON
/// serialization.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class ImageRecord : System.ICloneable
{
    [Newtonsoft.Json.JsonPropertyAttribute]
    private byte[] colorMapData;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private byte[] imageData;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private FixedLengthString imageId;
    /// <summary>
    /// Each field has its own lock, so reading or writing one field does not wait on the others.
    /// </summary>
    private readonly object imageIdLock = new object();
    private readonly object colorMapLock = new object();
    private readonly object imageDataLock = new object();
    [Newtonsoft.Json.JsonConstructorAttribute]
    public ImageRecord()
    {
    }
    public ImageRecord(string imageId, byte[] colorMapData, byte[] imageData)
    {
        SetImageId(imageId);
        this.colorMapData = colorMapData;
        this.imageData = imageData;
    }
    public byte[] GetColorMapData()
    {
        lock (colorMapLock)
        {
            return colorMapData;
        }
    }
    public void SetColorMapData(byte[] value)
    {
        lock (colorMapLock)
        {
            colorMapData = value;
        }
    }
    public byte[] GetImageData()
    {
        lock (imageDataLock)
        {
            return imageData;
        }
    }
    public void SetImageData(byte[] value)
    {
        lock (imageDataLock)
        {
            imageData = value;
        }
    }
    public string GetImageId()
    {
        lock (imageIdLock)
        {
            if (imageId == null)
            {
                return null;
            }

            return imageId.ToString();
        }
    }
    public void SetImageId(string value)
    {
        lock (imageIdLock)
        {
            if (value == null)
            {
                imageId = null;
                return;
            }

            // The id is stored with a length of at most 255, with no ending character, so ids
            // longer than 255 do not keep their full length.
            imageId = new FixedLengthString(value, System.Math.Min(255, value.Length), false, '\0');
        }
    }
    public byte[] GetImageIdBytes()
    {
        lock (imageIdLock)
        {
            if (imageId == null)
            {
                return null;
            }

            return imageId.ToBytes();
        }
    }
    public void SetImageIdBytes(byte[] value)
    {
        lock (imageIdLock)
        {
            if (value == null)
            {
                imageId = null;
                return;
            }

            imageId = new FixedLengthString(value, false);
        }
    }
    public bool HasImageId()
    {
        lock (imageIdLock)
        {
            if (imageId == null)
            {
                return false;
            }

            // Returns false when no id is set, otherwise the flag the stored id object reports.
            return imageId.GetAddEndingCharacter();
        }
    }
    /// <summary>
    /// Two null references are equal, one null is unequal to anything, and otherwise fields are
    /// compared by content.
    /// </summary>
    public static bool operator ==(ImageRecord first, ImageRecord second)
    {
        if ((object)first == null)
        {
            return (object)second == null;
        }

        if ((object)second == null)
        {
            return false;
        }

        return first.ContentEquals(second);
    }
    public static bool operator !=(ImageRecord first, ImageRecord second)
    {
        return !(first == second);
    }
    public override bool Equals(object obj)
    {
        if (!(obj is ImageRecord))
        {
            return false;
        }

        return ContentEquals((ImageRecord)obj);
    }
    /// <summary>
    /// Checks the id first, then the color map and the image bytes, stopping at the first
    /// difference.
    /// </summary>
    public bool ContentEquals(ImageRecord other)
    {
        if (!(imageId == other.imageId))
        {
            return false;
        }

        if (!ArrayUtils2.ArrayEquals(colorMapData, other.colorMapData))
        {
            return false;
        }

        return ArrayUtils2.ArrayEquals(imageData, other.imageData);
    }
    /// <summary>
    /// Folds each present part into the hash as hash = 23 * hash + part: a record with only a
    /// one-byte color map of 1 gives 23 * 17 + 1 = 392, and a record with nothing set gives 17.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 17;
        lock (imageIdLock)
        {
            if (imageId != null)
            {
                hash = 23 * hash + imageId.GetHashCode();
            }
        }

        lock (colorMapLock)
        {
            if (colorMapData != null)
            {
                for (int i = 0; i < colorMapData.Length; i++)
                {
                    hash = 23 * hash + colorMapData[i].GetHashCode();
                }
            }
        }

        lock (imageDataLock)
        {
            if (imageData != null)
            {
                for (int i = 0; i < imageData.Length; i++)
                {
                    hash = 23 * hash + imageData[i].GetHashCode();
                }
            }
        }

        return hash;
    }
    /// <summary>
    /// Each field is captured under its own lock and arrays are cloned, so the copy shares no
    /// arrays with this record; the id is rebuilt from its string through SetImageId and its 255
    /// limit.
    /// </summary>
    public ImageRecord DeepCopy()
    {
        string id;
        lock (imageIdLock)
        {
            id = imageId == null ? null : imageId.ToString();
        }

        byte[] colorMap;
        lock (colorMapLock)
        {
            colorMap = colorMapData == null ? null : (byte[])colorMapData.Clone();
        }

        byte[] data;
        lock (imageDataLock)
        {
            data = imageData == null ? null : (byte[])imageData.Clone();
        }

        return new ImageRecord(id, colorMap, data);
    }
    object System.ICloneable.Clone()
    {
        return DeepCopy();
    }
}
