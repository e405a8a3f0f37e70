/*
 * Gathers small, mostly independent pieces of an image library: format probes and loaders that
 * read big-endian PSD headers and typed structures, a TIFF tag entry that only records where its
 * data lies, a reader that fetches byte spans from planar raster data, and GDI+ helpers that save
 * JPEG and single- or multi-page TIFF. Alongside them sit a blend mode, a float-to-gray row
 * converter, a parser for parenthesised literal strings, a position-keyed XOR stream wrapper and a
 * serializer that writes brushes as nested elements. The raster reader locks its base stream's
 * SyncRoot for each seek-and-read pair because that stream is shared. Multi-page TIFF output needs
 * a fixed call order: SaveTiff with multipage set, then AppendFrame for each further frame, then
 * FinishMultiFrame with the same settings object.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

/// <summary>
/// Exposes the document held by the base class as a report item. Name properties read it through
/// FontMetrics and Count reads it through CharacterCodeMap, so Doc must be usable as both. The
/// model and lookup members throw ImageFormatException instead of answering.
/// </summary>
internal sealed class FileInfoEntry : ReportItemBase
{
    internal FileInfoEntry(
        ImageSource doc)
        : base(doc)
    {
    }

    internal override DocumentState GetModel()
    {
        throw new ImageFormatException(StringTable.DecodeString(2109579785));
    }

    /// <summary>
    /// Assignments are ignored, so GetModel still throws afterward.
    /// </summary>
    internal override void SetModel(DocumentState value)
    {
    }

    public override IGlyphTable Binder() => base.Binder();

    public override string Name() => ((FontMetrics)Doc).GetStyleName();

    public override string GetText() => ((FontMetrics)Doc).GetFamilyName();

    public override string FullName => ((FontMetrics)Doc).GetFullName();

    /// <summary>
    /// Recomputed by CalculateFlags on every read, so changes in Doc's names show up without any
    /// caching.
    /// </summary>
    public override CellFlags Flags => CalculateFlags();

    /// <summary>
    /// A null Doc counts as zero entries; otherwise the size of the name map is returned.
    /// </summary>
    public override int Count => Doc == null ? 0 : ((CharacterCodeMap)Doc).GetNameMap().Count;

    public override Canvas FindItem(
        string str)
    {
        throw new ImageFormatException(StringTable.DecodeString(2109579785));
    }

    public override Canvas FindEntry(
        EquatableKey item)
    {
        throw new ImageFormatException(StringTable.DecodeString(2109579785));
    }

    public override EquatableKey[] DefaultValue()
    {
        throw new ImageFormatException(StringTable.DecodeString(2109579785));
    }

    /// <summary>
    /// Builds the flags from the lower-cased full name and the cap-height value. One substring sets
    /// Illustrator, and a non-zero cap height or either of two other substrings sets Vector. With a
    /// null full name neither test runs, even when the cap height is non-zero, so the result falls
    /// back to Raster.
    /// </summary>
    private CellFlags CalculateFlags()
    {
        CellFlags flags = CellFlags.None;

        string creator = ((FontMetrics)Doc).GetFullName();
        double suppliedVersion = ((FontMetrics)Doc).GetCapHeight();
        if (creator != null)
        {
            string crString = creator.ToLower();

            if ((crString.IndexOf(StringTable.DecodeString(2109476013)) != -1))
                flags |= CellFlags.Illustrator;

            if ((suppliedVersion != 0) ||
                (crString.IndexOf(StringTable.DecodeString(2109476000)) != -1) ||
                (crString.IndexOf(StringTable.DecodeString(2109593896)) != -1))
                flags |= CellFlags.Vector;
        }

        // Raster is only a fallback when no other flag was set; a name matching only the first
        // substring yields Illustrator alone, without Raster.
        if (flags == CellFlags.None)
            flags = CellFlags.Raster;
        return flags;
    }
}

/// <summary>
/// Registers the loader for the Ai format. CanLoad ignores the load options and defers to the
/// loader's static probe, and each CreateInstance call returns a new loader.
/// </summary>
internal sealed class AiLoaderDescriptor : Aspose.PSD.IImageLoaderDescriptor, Aspose.PSD.IImageDescriptor
{
    public Aspose.PSD.FileFormat SupportedFormat => Aspose.PSD.FileFormat.Ai;

    public bool CanLoad(Aspose.PSD.StreamContainer container, Aspose.PSD.LoadOptions options)
    {
        return AiImageLoader.CanLoadImage(container);
    }

    public Aspose.PSD.IImageLoader CreateInstance()
    {
        return new AiImageLoader();
    }
}

/// <summary>
/// Keeps the array reference exactly as given: GetItems returns the same array SetItems stored, so
/// edits through either reference are shared, and null is kept as null.
/// </summary>
internal sealed class ResourceList
{
    #region Fields

    private ColorTransformState[] _items;

    #endregion

    public ColorTransformState[] GetItems()
    {
        return _items;
    }

    public void SetItems(ColorTransformState[] value)
    {
        _items = value;
    }
}

internal sealed class UnusedPlaceholder
{
}

/// <summary>
/// A TIFF tag entry that records only where its data lives: the type code, the element count, the
/// offset and the reader to fetch it from. It never reads the value itself. Every member that would
/// read or write the value throws NotSupportedException, so the entry can be cloned and printed but
/// not saved.
/// </summary>
internal sealed class TiffTypedValue : Aspose.PSD.FileFormats.Tiff.TiffDataType
{
    #region Readonly Fields

    private readonly uint _offset;

    private readonly Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader _streamReader;

    private readonly uint _dataSize;

    private readonly ushort _dataType;

    #endregion

    #region Constructors

    public TiffTypedValue(Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader streamReader, ushort type,
               ushort tag, uint Size, uint offset)
        : base(tag)
    {
        _streamReader = streamReader;
        _dataSize = Size;
        _dataType = type;
        _offset = offset;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Count is the size passed to the constructor as Size; DataSize throws instead of giving a
    /// byte length.
    /// </summary>
    public override uint Count => _dataSize;

    public uint GetValueOffset()
    {
        return _offset;
    }

    public Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader GetReader()
    {
        return _streamReader;
    }

    /// <summary>
    /// The raw type code is cast straight to the enum, so an unknown code yields an unnamed enum
    /// value rather than an error.
    /// </summary>
    public override Aspose.PSD.FileFormats.Tiff.Enums.TiffDataTypes TagType => (Aspose.PSD.FileFormats.Tiff.Enums.TiffDataTypes)_dataType;

    public override uint DataSize => throw new NotSupportedException();

    public override object Value
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    #endregion

    #region Methods

    public override long WriteAdditionalData(Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamWriter streamWriter)
    {
        throw new NotSupportedException();
    }

    public override string ToString()
    {
        return StringTable.DecodeString(2109698995) + TagId + StringTable.DecodeString(2109699007) +
               TagType +
               StringTable.DecodeString(2109698985) + Count + StringTable.DecodeString(2109699619) +
               _offset;
    }

    protected override void ReadData(Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader streamReader, long dataPosition,
                                     long returnOffset)
    {
        throw new NotSupportedException();
    }

    protected override void WriteTagValueOrOffset(Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamWriter streamWriter,
                                                  long dataOffsetPosition)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// The copy shares the same reader instance and repeats the stored tag, type, count and offset.
    /// </summary>
    protected override Aspose.PSD.FileFormats.Tiff.TiffDataType CreateInstance()
    {
        return new TiffTypedValue(_streamReader, _dataType, (ushort)TagId, _dataSize,
                                    _offset);
    }

    #endregion
}

/// <summary>
/// Stores one HistogramCollection per column. The constructor's rowCount becomes the vector length
/// each column is created with, and colCount sets how many columns exist.
/// </summary>
internal sealed class VectorSet
{
    #region Fields

    private readonly int _colCount;

    private readonly HistogramCollection[] _rows;

    /// <summary>
    /// Position and stride are only stored here; IsComplete passes Position to each column's
    /// HasTotalCount.
    /// </summary>
    private int _position;

    private int _stride;

    private int _vectorLength;

    #endregion

    #region Constructors

    public VectorSet(int rowCount, int colCount)
    {
        _rows = new HistogramCollection[colCount];
        DefinedValuesRows(rowCount);
        _colCount = colCount;
    }

    #endregion

    #region Properties

    public int GetPosition()
    {
        return _position;
    }

    public void SetPosition(int value)
    {
        _position = value;
    }

    public int GetStride()
    {
        return _stride;
    }

    public void SetStride(int value)
    {
        _stride = value;
    }

    public int GetVectorLength()
    {
        return _vectorLength;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Only the upper bound is checked here; a negative index still fails, through the array's own
    /// IndexOutOfRangeException.
    /// </summary>
    public HistogramCollection GetVector(int rowIndex)
    {
        if (rowIndex >= _rows.Length)
            throw new IndexOutOfRangeException(string.Format(StringTable.DecodeString(2109612484),
                                                             rowIndex));
        return _rows[rowIndex];
    }

    /// <summary>
    /// Creates the column lazily on first use, then copies exactly GetVectorLength() values.
    /// rowValues must hold at least that many or the indexing throws, and any extra values are
    /// ignored.
    /// </summary>
    public void SetIntVector(int colIndex, int[] rowValues)
    {
        if (_rows[colIndex] == null) _rows[colIndex] = new HistogramCollection(GetVectorLength(), colIndex);
        for (int i = 0; i < GetVectorLength(); i++)
            _rows[colIndex].AddValue(rowValues[i], i);
    }

    public void SetDoubleVector(int colIndex, double[] rowValues)
    {
        if (_rows[colIndex] == null) _rows[colIndex] = new HistogramCollection(GetVectorLength(), colIndex);
        for (int i = 0; i < GetVectorLength(); i++)
            _rows[colIndex].AddValue(rowValues[i], i);
    }

    /// <summary>
    /// Flattens a 2-D array column by column. For a 2x3 array the order is [0,0], [1,0], [0,1],
    /// [1,1], [0,2], [1,2], written at indexes 0 to 5. The number of values written is the array
    /// size, not GetVectorLength().
    /// </summary>
    public void SetMatrix(int colIndex, double[,] vals)
    {
        if (_rows[colIndex] == null) _rows[colIndex] = new HistogramCollection(GetVectorLength(), colIndex);
        int k = 0, m = 0;
        for (; k < vals.GetLength(1); k++)
        {
            for (int i = 0; i < vals.GetLength(0); i++)
            {
                _rows[colIndex].AddValue(vals[i, k], m);
                m++;
            }
        }
    }

    /// <summary>
    /// Calls into every column from 0 to colCount - 1, so each column must first have been created
    /// by one of the Set methods; a column that was never set is still null here.
    /// </summary>
    public bool IsComplete()
    {
        for (int i = 0; i < _colCount; i++)
        {
            if (!_rows[i].HasTotalCount(GetPosition()))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Only records the vector length; the constructor calls it before any column exists.
    /// </summary>
    private void DefinedValuesRows(int count)
    {
        _vectorLength = count;
    }

    #endregion
}

internal static class HexConverter
{
    #region Methods

    /// <summary>
    /// Turns each pair of hex digits into one byte, high digit first: "3F" gives 3 &lt;&lt; 4 | 15
    /// = 63. The length must be even, because with an odd length input[i + 1] runs past the end on
    /// the last pair and throws. An empty string gives an empty array.
    /// </summary>
    public static byte[] FromHex(string input)
    {
        var cnt = input.Length;
        var bytes = new byte[cnt / 2];

        for (var i = 0; i < cnt; i += 2)
        {
            var first = HexToBin(input[i]) << 4;
            var second = HexToBin(input[i + 1]);

            bytes[i / 2] = (byte)(first | second);
        }

        return bytes;
    }

    /// <summary>
    /// Accepts the ASCII ranges '0'-'9' (48-57), 'A'-'F' (65-70) and 'a'-'f' (97-102). Any other
    /// character throws ArgumentException with that character appended to the message.
    /// </summary>
    private static byte HexToBin(char value)
    {
        if (value >= 48 && value <= 57) return (byte)(value - 48);

        if (value >= 65 && value <= 70) return (byte)(value - 65 + 10);

        if (value >= 97 && value <= 102) return (byte)(value - 97 + 10);

        throw new ArgumentException(StringTable.DecodeString(2109502817) +
                                    value);
    }

    #endregion
}

/// <summary>
/// Reads raw bytes for a region of uncompressed, planar raster data. Channels are stored one after
/// another, and each plane is RowBytes() * Height() bytes long.
/// </summary>
internal sealed class BitmapRegionReader : PsdRasterImageLoader
{
    #region Readonly Fields

    private readonly long _clrPlaneSize;

    #endregion

    #region Constructors

    internal BitmapRegionReader(Aspose.PSD.StreamContainer stream, long offset, PsdHeader2 info, IRasterBlockWriter data,
                                 Aspose.PSD.Sources.StreamSource sourceStream,
                                 Aspose.PSD.Sources.StreamSource compressedData,
                                 Aspose.PSD.LoadOptions opts)
        :
            base(stream, offset, info, data, sourceStream, compressedData,
                 opts)
    {
        // Size of one channel plane, used to skip whole planes when seeking to a channel.
        _clrPlaneSize = RowBytes() * Layout().Height();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Computes the byte span from the start point imgPad to the end point scanPad inside one
    /// plane, clamps it to bufferSize, then seeks and reads it into scanlines. offset is set to 0,
    /// and bytesCount is whatever the read returned.
    /// </summary>
    protected override void ReadScanline(Aspose.PSD.Point imgPad, Aspose.PSD.Point scanPad,
                                 int channel, ChunkedByteArray scanlines, long bufferSize,
                                 out long offset, out long bytesCount)
    {
        long bufCnt;
        long scanSize;

        bool locked = false;
        object syncRoot = null;
        try
        {
            // Seek and read happen under the base stream's SyncRoot lock. The ref flag lets the
            // finally block release the lock only if it was actually taken.
            System.Threading.Monitor.Enter(syncRoot = BaseStream().SyncRoot, ref locked);
            // Byte offset of the start pixel: with depth 1, RowBytes 10 and imgPad (8, 2) it is 8
            // / 8 + 20 = 21.
            scanSize = imgPad.X * Layout().Depth() / 8 +
                       RowBytes() * imgPad.Y;

            // When the end column equals the width, the span runs to the end of row scanPad.Y - 1,
            // which is byte RowBytes * scanPad.Y.
            if (scanPad.X == Layout().Width())
            {
                long bcnt = RowBytes() * scanPad.Y;
                bufCnt = bcnt - scanSize;
            }
            else
            {
                // Otherwise the end is the byte holding the last bit of pixel scanPad.X - 1 in row
                // scanPad.Y - 1, plus one to make the count exclusive. With depth 1, RowBytes 10,
                // imgPad (0, 0) and scanPad (16, 2), this gives (15 + 0) / 8 + 10 = 11, so 12
                // bytes are read.
                var bitsCount = ((scanPad.X - 1) * Layout().Depth() +
                                 (Layout().Depth() - 1)) / 8 + RowBytes() * (scanPad.Y - 1);
                bufCnt = bitsCount - scanSize + 1;
            }
            bufCnt = Math.Min(bufCnt, bufferSize);

            // Plane offsets follow the base offset; for example, channel 2 starts 2 *
            // _clrPlaneSize bytes after it.
            BaseStream().Stream.Seek(BaseOffset() + scanSize + channel * _clrPlaneSize, System.IO.SeekOrigin.Begin);
            bytesCount = BaseStream().ReadChunked(scanlines, 0, bufCnt);

            offset = 0;
        }
        finally
        {
            if (locked)
                System.Threading.Monitor.Exit(syncRoot);
        }
    }

    #endregion
}

/// <summary>
/// Saves GDI+ images as JPEG or TIFF. A multi-page TIFF needs its calls in order: SaveTiff with
/// multipage true, AppendFrame for each further frame, then FinishMultiFrame with the same
/// ExportSettings2.
/// </summary>
internal static class ImageEncoderHelper
{
    #region Static Fields

    /// <summary>
    /// Maps each supported TiffCompression to its GDI+ encoder value; GetSaveCompression can only
    /// convert the values listed here.
    /// </summary>
    private static readonly Hashtable SaveCompressions;

    #endregion

    #region Construct.

    static ImageEncoderHelper()
    {
        SaveCompressions = new Hashtable
                               {
                                   {
                                       TiffCompression.None,
                                       System.Drawing.Imaging.EncoderValue.CompressionNone
                                   },
                                   {
                                       TiffCompression.Rle,
                                       System.Drawing.Imaging.EncoderValue.CompressionRle
                                   },
                                   {
                                       TiffCompression.Lzw,
                                       System.Drawing.Imaging.EncoderValue.CompressionLZW
                                   },
                                   {
                                       TiffCompression.Ccitt3,
                                       System.Drawing.Imaging.EncoderValue.CompressionCCITT3
                                   },
                                   {
                                       TiffCompression.Ccitt4,
                                       System.Drawing.Imaging.EncoderValue.CompressionCCITT4
                                   }
                               };
    }

    #endregion

    #region Methods

    /// <summary>
    /// The parameterless EncoderParameters has a single slot, which is filled with the quality
    /// value.
    /// </summary>
    public static void SaveJpeg(System.Drawing.Image primaryImage, System.IO.Stream stream,
                                                      int quality)
    {
        var encoder = GetEncoderInfo(System.Drawing.Imaging.ImageFormat.Jpeg);
        var parameters = new System.Drawing.Imaging.EncoderParameters();
        parameters.Param[0] =
            new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
        try
        {
            primaryImage.Save(stream, encoder, parameters);
        }
        catch (System.Runtime.InteropServices.ExternalException)
        {
            // After a GDI+ ExternalException the stream is rewound and a fresh Bitmap copy of the
            // image is saved instead; a second failure propagates to the caller.
            stream.Position = 0;
            using (var bmp = new System.Drawing.Bitmap(primaryImage))
                bmp.Save(stream, encoder, parameters);
        }
    }

    /// <summary>
    /// RLE and CCITT compressions need 1 bpp, so images in any other pixel format are binarized
    /// first, and the cast to Bitmap throws for images of another kind. The returned settings keep
    /// the image that was actually saved, and AppendFrame and FinishMultiFrame add to that image.
    /// </summary>
    public static ExportSettings2 SaveTiff(System.Drawing.Image img, System.IO.Stream stream,
                                               TiffCompression compression, bool multipage)
    {
        if (IsOneBitCompress(compression) &&
            img.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
        {
            img = new BitmapBinarizer().Binarize((System.Drawing.Bitmap)img);
        }

        var saveParams = GetEncoderParameters(compression, multipage);
        var encoder = GetEncoderInfo(System.Drawing.Imaging.ImageFormat.Tiff);
        img.Save(stream, encoder, saveParams);

        var result = new ExportSettings2();
        result.Image(img);
        result.Encoder(compression);
        result.EncoderParameters(saveParams);
        return result;
    }

    /// <summary>
    /// Param[0] must be the SaveFlag parameter, which GetEncoderParameters puts there only when
    /// multipage was true. Its value becomes 23, EncoderValue.FrameDimensionPage, so img is added
    /// as a new page.
    /// </summary>
    public static void AppendFrame(System.Drawing.Image img, ExportSettings2 saveData)
    {
        var source = img;
        if (IsOneBitCompress(saveData.Encoder()) &&
            img.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
        {
            img = new BitmapBinarizer().Binarize((System.Drawing.Bitmap)img);
        }

        saveData.EncoderParameters().Param[0] =
            new System.Drawing.Imaging.EncoderParameter(saveData.EncoderParameters().Param[0].Encoder, 23L);
        saveData.Image().SaveAdd(img, saveData.EncoderParameters());
        // Only a binarized copy made here is disposed; the caller's image stays owned by the
        // caller.
        if (!object.ReferenceEquals(img, source))
        {
            img.Dispose();
        }
    }

    /// <summary>
    /// Sets the save flag to 20, EncoderValue.Flush, which GDI+ uses to close the multi-frame file.
    /// </summary>
    public static void FinishMultiFrame(ExportSettings2 saveData)
    {
        saveData.EncoderParameters().Param[0] =
            new System.Drawing.Imaging.EncoderParameter(saveData.EncoderParameters().Param[0].Encoder, 20L);
        saveData.Image().SaveAdd(saveData.EncoderParameters());
    }

    private static System.Drawing.Imaging.EncoderParameters GetEncoderParameters(TiffCompression compression,
                                                                                 bool multipage)
    {
        var compr = new System.Drawing.Imaging.EncoderParameter(
            System.Drawing.Imaging.Encoder.Compression, (long)GetSaveCompression(compression));

        // Multi-page saving puts SaveFlag 18, EncoderValue.MultiFrame, in slot 0 and the
        // compression in slot 1; single-page saving uses one slot holding only the compression.
        if (multipage)
        {
            var pars = new System.Drawing.Imaging.EncoderParameters(2);
            pars.Param[0] =
                new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, 18L);
            pars.Param[1] = compr;
            return pars;
        }
        else
        {

            var pars = new System.Drawing.Imaging.EncoderParameters();
            pars.Param[0] = compr;
            return pars;
        }
    }

    /// <summary>
    /// An unmapped compression yields null from the table, and unboxing null to the enum throws
    /// NullReferenceException.
    /// </summary>
    private static System.Drawing.Imaging.EncoderValue GetSaveCompression(TiffCompression compression)
    {
        return (System.Drawing.Imaging.EncoderValue)SaveCompressions[compression];
    }

    /// <summary>
    /// Searches the installed GDI+ encoders for the first one whose FormatID equals the format's
    /// Guid; if none matches, it throws ArgumentException.
    /// </summary>
    private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(System.Drawing.Imaging.ImageFormat format)
    {
        System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
        for (int i = 0; i < encoders.Length; i++)
        {
            if (encoders[i].FormatID == format.Guid)
                return encoders[i];
        }

        throw new ArgumentException(StringTable.DecodeString(2109575090) + format +
                                    StringTable.DecodeString(2109499737));
    }

    /// <summary>
    /// True for RLE, CCITT3 and CCITT4, the compressions that trigger binarization.
    /// </summary>
    private static bool IsOneBitCompress(TiffCompression compression)
    {
        switch (compression)
        {
            case TiffCompression.Rle:
            case TiffCompression.Ccitt3:
            case TiffCompression.Ccitt4:
                return true;

            default:
                return false;
        }
    }

    #endregion
}

/// <summary>
/// Base for work items that carry an order number and a file format; Run simply calls the
/// subclass's Process.
/// </summary>
internal abstract class ImageHandlerBase : WorkItem
{
    #region Readonly Fields

    protected readonly int order;

    protected readonly Aspose.PSD.FileFormat format;

    #endregion

    #region Constructors

    public ImageHandlerBase(int length, Aspose.PSD.FileFormat type)
    {
        order = length;
        format = type;
    }

    #endregion

    #region Properties

    public int Order => order;

    /// <summary>
    /// Formats the runtime type name and the format into a fixed pattern, so each subclass gets
    /// distinct text without overriding.
    /// </summary>
    public virtual string Description => string.Format(StringTable.DecodeString(2109730292), GetType().Name, format);
    #endregion

    #region Methods

    protected abstract void Process();

    public void Run()
    {
        Process();
    }
    #endregion
}

internal sealed class ExclusionBlendMode : BlendModeBase
{
    #region Constructors

    public ExclusionBlendMode()
        : base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Exclusion)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Computes exclusion as a + b - 2ab/255 in integers. (2ab + 255) / 255 equals floor(2ab / 255)
    /// + 1, so back 200 and fore 100 give 300 - 157 = 143. Back 0 and fore 0 give -1, which the
    /// clamp raises to 0.
    /// </summary>
    public override byte Blend(byte back, byte fore, byte back_a, byte fore_a, byte combined_a)
    {
        int resA = back;
        int resB = fore;

        int resC = resA * resB;

        int tmpRes = resA + resB - ((2 * resC + 255) / 255);

        if (tmpRes < 0)
            tmpRes = 0;
        else if (tmpRes > 255)
            tmpRes = 255;

        byte tmpClr = (byte)tmpRes;

        // The clamped exclusion value is passed with the alpha values to the base class's
        // ApplyBlend, which produces the returned byte.
        return ApplyBlend(back, tmpClr, fore_a, combined_a, back_a);
    }

    #endregion
}

/// <summary>
/// Recognises a layer resource by an eight-byte big-endian header: a fixed signature followed by a
/// fixed type code.
/// </summary>
internal sealed class CurvResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
    #region Methods

    public bool CanLoad(Aspose.PSD.StreamContainer streamContainer, int length)
    {
        bool canLoad = false;

        var buf = new byte[8];

        // If fewer than eight bytes are available the answer is false, and in every case the
        // stream has advanced by what was read.
        if (streamContainer.Read(buf) == 8)
        {
            int sign = BigEndianConverter.ReadInt32(buf, 0);
            int type = BigEndianConverter.ReadInt32(buf, 4);

            canLoad = sign == 0x3842494D && 0x63757276 == type;
        }

        return canLoad;
    }

    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer streamContainer, int length)
    {
        // Seeks to absolute offset 8, just past the header CanLoad checked, so the resource is
        // expected to start at the beginning of the stream.
        streamContainer.Seek(8, Aspose.PSD.SeekOrigin.Begin);

        // A big-endian 4-byte length precedes the payload, and exactly that many bytes are read
        // into the resource.
        byte[] tmp = PsdStringIO.ReadBytes(streamContainer, 4L);
        int lengthResource = BigEndianConverter.ReadInt32(tmp, 0);
        byte[] ResourceData = PsdStringIO.ReadBytes(streamContainer, (long)lengthResource);

        var obj = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.CurvResource(ResourceData);

        return obj;
    }
    #endregion
}

/// <summary>
/// Converts rows of 32-bit floats into four-byte pixels: each float is cast to a byte, written
/// three times, and followed by 0xff.
/// </summary>
internal sealed class FloatRowConverter : PixelConverterBase
{
    protected override void ConvertRow(
        byte[] data,
        int offset,
        int scanlineStride,
        int width,
        int height,
        byte[] buffer,
        int y,
        int rectX)
    {
        int i;
        for (int j = 0; j < height; j++)
        {
            int end;
            byte b;
            int start = (offset + rowStride * j);
            // Output for row j starts at j * rectX + y and then advances four bytes per pixel;
            // with rectX 40 and y 0, row 2 starts at index 80.
            i = (j * rectX + y);
            end = start;
            for (int k = 0; k < width; k++)
            {
                // The cast drops the fractional part, so 12.7 becomes 12.
                b = (byte)BitConverter.ToSingle(data, end);
                buffer[i++] = b;
                buffer[i++] = b;
                buffer[i++] = b;
                buffer[i++] = 0xff;
                end += 4;
            }
        }
    }
}

/// <summary>
/// Writes a named-destination action: a fixed token, then a group holding two fixed name/value
/// pairs and the stored id as a string entry.
/// </summary>
internal sealed class NamedElementWriter : JumpAction
{
    private readonly string _idName;

    public NamedElementWriter(string idName)
    {
        this._idName = idName;
    }

    public override void Execute(PdfWriter writer)
    {
        writer.WriteText(StringTable.DecodeString(2109726210));
        writer.WriteOpen();

        writer.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109726263));
        writer.WriteNamedValue(StringTable.DecodeString(2109726241), StringTable.DecodeString(2109726254));
        writer.WriteNamedString(StringTable.DecodeString(2109726254), _idName, true);

        // Closing only after the three entries keeps them inside the group opened above.
        writer.WriteClose();
    }
}

/// <summary>
/// Wraps a stream and XORs every byte with a key built from the low byte of the scrambled seed and
/// the low byte of that byte's stream position. XOR is its own inverse, so Read and Write apply the
/// same transform.
/// </summary>
internal sealed class XorStream : PositionalStreamBase
{
    private readonly int checksumSeed;
    private readonly System.IO.Stream baseStream;

    public XorStream(System.IO.Stream stream, int checksumSeed)
    {
        baseStream = stream;
        // The seed is mixed once with a fixed constant, and DecryptByte uses only the low byte of
        // the result.
        this.checksumSeed = checksumSeed ^ -559030707;
    }

    public System.IO.Stream GetBaseStream() => baseStream;

    public override bool CanRead => GetBaseStream().CanRead;

    public override bool AtEnd => GetBaseStream().CanSeek;

    public override bool CanWrite => GetBaseStream().CanWrite;

    public override void Flush()
    {
        GetBaseStream().Flush();
    }

    public override long Length => GetBaseStream().Length;

    public override long Position => GetBaseStream().Position;

    /// <summary>
    /// Sets the base stream's position to value.
    /// </summary>
    public override void Reserve(long value)
    {
        GetBaseStream().Position = value;
    }

    /// <summary>
    /// (byte)checksumSeed ^ position still carries the full position, but the final cast keeps only
    /// the low byte, so the key repeats every 256 positions. With a seed low byte of 0x10 at
    /// position 0x105, the key is 0x10 ^ 0x05 = 0x15.
    /// </summary>
    private byte DecryptByte(byte encryptedByte, uint position)
    {
        var key = (byte)checksumSeed ^ position;
        var unencryptedByte = (byte)(encryptedByte ^ key);
        return unencryptedByte;
    }

    /// <summary>
    /// The position is read before writing, so each byte is keyed by where it will land. The bytes
    /// are encoded into a fresh buffer, leaving the caller's data unchanged.
    /// </summary>
    public override void Write(byte[] data, int offset, int count)
    {
        uint position = (uint)Position;
        var encodedBytes = new byte[count];
        for (uint i = 0; i < count; i++)
            encodedBytes[i] = DecryptByte(data[i + offset], position + i);
        GetBaseStream().Write(encodedBytes, 0, count);
    }

    /// <summary>
    /// Reads first, then decodes only the bytes actually returned, keyed from the position before
    /// the read.
    /// </summary>
    public override int Read(byte[] data, int offset, int count)
    {
        uint position = (uint)Position;
        int result = GetBaseStream().Read(data, offset, count);
        int maxIndex = offset + result;
        for (int i = offset; i < maxIndex; i++)
            data[i] = DecryptByte(data[i], position++);
        return result;
    }

    /// <summary>
    /// Maps 0, 1 and 2 to Begin, Current and End; any other origin throws ArgumentException.
    /// </summary>
    public override long Seek2(long offset, int origin)
    {
        System.IO.SeekOrigin seekOrigin;
        switch (origin)
        {
            case 0:
                seekOrigin = System.IO.SeekOrigin.Begin;
                break;
            case 1:
                seekOrigin = System.IO.SeekOrigin.Current;
                break;
            case 2:
                seekOrigin = System.IO.SeekOrigin.End;
                break;
            default:
                throw new ArgumentException();
        }
        return GetBaseStream().Seek(offset, seekOrigin);
    }

    /// <summary>
    /// Sets the base stream's length to value, truncating or extending it as the base stream
    /// allows.
    /// </summary>
    public override void Advance(long value)
    {
        GetBaseStream().SetLength(value);
    }
}

/// <summary>
/// Holds named static values; the private constructor prevents instances from being created.
/// </summary>
[LabelAttribute3]
internal sealed class ConfigConstants
{
    #region Constructors

    private ConfigConstants()
    {
    }

    #endregion

    #region Static Fields

    public static readonly string KeyName = StringTable.DecodeString(2109498718);

    /// <summary>
    /// KeyPath and KeyAlias decode the same string id, so they hold equal strings.
    /// </summary>
    public static readonly string KeyPath =
        StringTable.DecodeString(2109498707);

    public static readonly string
        KeyAlias =
            StringTable.DecodeString(2109498707);

    public static readonly int RetryLimit = 26;

    public static readonly int RetryDelay = 9;

    #endregion
}

/// <summary>
/// A settings item whose list of doubles is exposed to the base class's binding list under two
/// names.
/// </summary>
internal sealed class DoubleListItem : SettingsBase
{
    #region Fields

    private List<double> _values;

    #endregion

    #region Constructors

    public DoubleListItem()
    {
        // The binding works through object-typed delegates, so the boxing wrappers below adapt the
        // typed getter and setter to it.
        Bindings.Add(new BindingDescriptor(
            new Provider<object>(GetBoxedValues),
            new Action<object>(SetBoxedValues),
            typeof(List<double>),
            new[] { StringTable.DecodeString(2109649485), StringTable.DecodeString(2109500516) }));
    }

    #endregion

    #region Properties

    public List<double> GetValues()
    {
        return _values;
    }

    public void SetValues(List<double> values)
    {
        _values = values;
    }

    private object GetBoxedValues()
    {
        return GetValues();
    }

    /// <summary>
    /// A value that is not a List&lt;double&gt; throws InvalidCastException, while null is stored
    /// as null.
    /// </summary>
    private void SetBoxedValues(object value)
    {
        SetValues((List<double>)value);
    }

    #endregion
}

internal sealed class EmptyHolder
{
}

/// <summary>
/// Serializes brushes into the output's cache as nested start/end elements, one element per brush
/// with its properties inside.
/// </summary>
internal sealed class BrushWriter
{
    #region Fields

    private readonly StreamBackedSource2 _output;

    #endregion

    #region Constructors

    public BrushWriter(StreamBackedSource2 output)
    {
        _output = output;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Dispatches on the reported brush kind and casts to the matching class. A kind outside the
    /// five handled throws NotSupportedException, and a brush whose kind does not match its class
    /// throws InvalidCastException at the cast.
    /// </summary>
    public void WriteBrush(BrushBase brush)
    {
        switch (brush.GetBrushType())
        {
            case BrushKind.Solid:
                Serialize((SolidFillBrush)brush);
                break;
            case BrushKind.Texture:
                Serialize((ImageFill)brush);
                break;
            case BrushKind.Hatch:
                Serialize((HatchBrushData)brush);
                break;
            case BrushKind.LinearGradient:
                Serialize((GradientBrush)brush);
                break;
            case BrushKind.PathGradient:
                Serialize((PathGradientBrush2)brush);
                break;
            default:
                throw new NotSupportedException(StringTable.DecodeString(2109711054));
        }
    }

    private void Serialize(SolidFillBrush brush)
    {
        _output.GetCache().WriteStart(StringTable.DecodeString(2109717819));
        _output.GetCache().Write(StringTable.DecodeString(2109654669), brush.GetBrush());
        _output.GetCache().WriteEnd();
    }

    /// <summary>
    /// Texture brushes store an image index obtained from the output's accessor rather than the
    /// image itself.
    /// </summary>
    private void Serialize(ImageFill brush)
    {
        _output.GetCache().WriteStart(StringTable.DecodeString(2109717800));
        int ind = _output.GetAccessor().GetImageIndex(brush.GetImage());
        _output.GetCache().WriteObject(StringTable.DecodeString(2109718413), ind);
        // Optional properties are written only when non-null, so a reader must treat a missing
        // property as absent rather than expect it in every element.
        if (brush.GetTransform() != null) _output.GetCache().WriteObject(StringTable.DecodeString(2109649690), brush.GetTransform());
        _output.GetCache().WriteObject(StringTable.DecodeString(2109717634), (Enum)brush.GetWrapMode());
        _output.GetCache().Write(StringTable.DecodeString(2109717645), brush.GetAlphaBias());
        _output.GetCache().Write(StringTable.DecodeString(2109717695), brush.GetAlphaMultiplier());
        // Each alpha colour goes in its own child element inside a list element, and the list is
        // closed before the brush element.
        if (brush.GetAlphaColors() != null)
        {
            _output.GetCache().WriteStart(StringTable.DecodeString(2109717679));
            foreach (RgbColor alpha in brush.GetAlphaColors())
            {
                _output.GetCache().WriteStart(StringTable.DecodeString(2109654669));
                _output.GetCache().Write(StringTable.DecodeString(2109655362), alpha);
                _output.GetCache().WriteEnd();
            }

            _output.GetCache().WriteEnd();
        }

        _output.GetCache().WriteEnd();
    }

    private void Serialize(HatchBrushData brush)
    {
        _output.GetCache().WriteStart(StringTable.DecodeString(2109717855));
        _output.GetCache().Write(StringTable.DecodeString(2109717726), brush.GetForeColor());
        _output.GetCache().Write(StringTable.DecodeString(2109717744), brush.GetBackColor());
        _output.GetCache().WriteObject(StringTable.DecodeString(2109717738), (Enum)brush.GetHatchStyle());
        _output.GetCache().WriteEnd();
    }

    private void Serialize(GradientBrush brush)
    {
        _output.GetCache().WriteStart(StringTable.DecodeString(2109717836));
        _output.GetCache().Write(StringTable.DecodeString(2109717515), brush.GetAngle());
        if (brush.GetBlendPositions() != null) _output.GetCache().WriteObject(StringTable.DecodeString(2109717574), brush.GetBlendPositions());
        if (brush.GetBlendFactors() != null) _output.GetCache().WriteObject(StringTable.DecodeString(2109717621), brush.GetBlendFactors());
        if (brush.GetStartColor() != null) _output.GetCache().Write(StringTable.DecodeString(2109717591), brush.GetStartColor());
        _output.GetCache().Write(StringTable.DecodeString(2109717559), brush.GetGammaCorrection());
        if (brush.GetEndColor() != null)
            _output.GetCache().Write(StringTable.DecodeString(2109717542), brush.GetEndColor());
        if (brush.GetTransform() != null) _output.GetCache().WriteObject(StringTable.DecodeString(2109649690), brush.GetTransform());
        _output.GetCache().WriteObject(StringTable.DecodeString(2109717634), (Enum)brush.GetWrapMode());
        _output.GetCache().Write(StringTable.DecodeString(2109717531), brush.GetRectangle());
        // Each colour-blend entry is written as its own child element holding its blend mode and
        // opacity.
        if (brush.GetColorBlend() != null)
        {
            _output.GetCache().WriteStart(StringTable.DecodeString(2109717614));
            foreach (LayerBlend entry in brush.GetColorBlend())
            {
                _output.GetCache().WriteStart(StringTable.DecodeString(2109654669));
                _output.GetCache().Write(StringTable.DecodeString(2109654669), entry.BlendMode());
                _output.GetCache().Write(StringTable.DecodeString(2109718434), entry.Opacity());
                _output.GetCache().WriteEnd();
            }

            _output.GetCache().WriteEnd();
        }

        _output.GetCache().WriteEnd();
    }

    private void Serialize(PathGradientBrush2 brush)
    {
        _output.GetCache().WriteStart(StringTable.DecodeString(2109717866));
        if (brush.GetBlendPositions() != null) _output.GetCache().WriteObject(StringTable.DecodeString(2109717574), brush.GetBlendPositions());
        if (brush.GetBlendFactors() != null) _output.GetCache().WriteObject(StringTable.DecodeString(2109717621), brush.GetBlendFactors());
        if (brush.GetTransform() != null) _output.GetCache().WriteObject(StringTable.DecodeString(2109649690), brush.GetTransform());
        _output.GetCache().WriteObject(StringTable.DecodeString(2109717634), (Enum)brush.GetWrapMode());
        if (brush.GetCenterColor() != null)
            _output.GetCache().Write(StringTable.DecodeString(2109715386), brush.GetCenterColor());
        _output.GetCache().Write(StringTable.DecodeString(2109715332), brush.GetCenterPoint());
        _output.GetCache().Write(StringTable.DecodeString(2109715421), brush.GetFocusScales());
        if (brush.GetColorBlend() != null)
        {
            _output.GetCache().WriteStart(StringTable.DecodeString(2109717614));
            foreach (LayerBlend entry in brush.GetColorBlend())
            {
                _output.GetCache().WriteStart(StringTable.DecodeString(2109654669));
                _output.GetCache().Write(StringTable.DecodeString(2109654669), entry.BlendMode());
                _output.GetCache().Write(StringTable.DecodeString(2109718434), entry.Opacity());
                _output.GetCache().WriteEnd();
            }

            _output.GetCache().WriteEnd();
        }

        if (brush.GetSurroundColors() != null)
        {
            _output.GetCache().WriteStart(StringTable.DecodeString(2109715368));
            foreach (RgbColor color in brush.GetSurroundColors())
            {
                _output.GetCache().WriteStart(StringTable.DecodeString(2109654669));
                _output.GetCache().Write(StringTable.DecodeString(2109655362), color);
                _output.GetCache().WriteEnd();
            }

            _output.GetCache().WriteEnd();
        }

        // The path is written last, cast to the rendering node type, so a path of any other type
        // throws InvalidCastException.
        if (brush.GetPath() != null)
            _output.GetCache().Write(StringTable.DecodeString(2109718254), (Aspose.Rendering.GarmenixNode)brush.GetPath());
        // Each WriteStart in these methods has a matching WriteEnd on every branch, which keeps
        // the element nesting balanced.
        _output.GetCache().WriteEnd();
    }
    #endregion
}

/// <summary>
/// Parses a parenthesised literal string from a line reader, handling nested parentheses, escapes,
/// literals spanning several lines and a two-byte byte-order mark.
/// </summary>
internal static class LiteralStringParser
{
    #region Methods

    /// <summary>
    /// Expects the current byte to be the opening '(' and skips it. Escapes are not decoded, so the
    /// raw bytes between the parentheses are returned with backslashes included. For "(a(b)c)" the
    /// inner pair raises and then lowers nestCount, and the final ')' returns "a(b)c".
    /// </summary>
    public static DateTimeValue ReadLiteralString(StreamLineReader s, TokenCharTables tables)
    {
        s.SetLinePosition(s.GetLinePosition() + 1);
        var nestCount = 0;
        var start = s.GetLinePosition();
        var count = 0;
        var backSlashPresent = false;

        bool done = false;
        var sb = new System.Text.StringBuilder();
        while (true)
        {
            while (s.GetLinePosition() < s.GetCurrentLine().Length)
            {
                // A backslash makes the loop step over the following byte, so an escaped ')' or
                // '(' neither ends the literal nor changes the nesting. A backslash that is the
                // last byte of a line is only flagged.
                if (s.GetCurrentLine()[s.GetLinePosition()] == '\\')
                {
                    // Skip escaped chars
                    if (s.GetLinePosition() >= (s.GetCurrentLine().Length - 1))
                    {
                        backSlashPresent = true;
                    }
                    else
                    {
                        s.SetLinePosition(s.GetLinePosition() + 1);
                    }
                }
                else if (s.GetCurrentLine()[s.GetLinePosition()] == ')')
                {
                    // Only a ')' at nesting depth 0 closes the literal; the returned text stops
                    // before it, and the reader is left just after it.
                    if (nestCount == 0)
                    {
                        sb.Append(System.Text.Encoding.ASCII.GetString(s.GetCurrentLine(), start, s.GetLinePosition() - start));
                        s.SetLinePosition(s.GetLinePosition() + 1);

                        return new DateTimeValue(sb.ToString());
                    }

                    --nestCount;
                }
                else if (s.GetCurrentLine()[s.GetLinePosition()] == '(')
                {
                    ++nestCount;
                }

                s.SetLinePosition(s.GetLinePosition() + 1);
                ++count;

                // After the first two bytes of the literal, a byte-order mark FE FF or FF FE hands
                // parsing to ReadLiteralT. done blocks the check on later lines, so a mark split
                // across a line break is not recognised.
                if (!done && count == 2)
                {
                    if (s.GetCurrentLine()[s.GetLinePosition() - 2] == 0xFE && s.GetCurrentLine()[s.GetLinePosition() - 1] == 0xFF)
                    {
                        return ReadLiteralT(s, true);
                    }
                    else if (s.GetCurrentLine()[s.GetLinePosition() - 2] == 0xFF && s.GetCurrentLine()[s.GetLinePosition() - 1] == 0xFE)
                    {
                        return ReadLiteralT(s, false);
                    }
                }
            }

            done = true;
            // A trailing backslash joins the lines: that backslash is dropped and no newline is
            // added. Otherwise the rest of the line is kept and the line break becomes '\n' in the
            // result.
            if (backSlashPresent)
            {
                sb.Append(System.Text.Encoding.ASCII.GetString(s.GetCurrentLine(), start, s.GetLinePosition() - start - 1));
            }
            else
            {
                sb.Append(System.Text.Encoding.ASCII.GetString(s.GetCurrentLine(), start, s.GetLinePosition() - start));
                sb.Append('\n'); //part of the literal
            }

            // ReadLine returning 0 means there is no more input while the literal is still open,
            // so parsing fails with ImageDecodeException.
            if (s.ReadLine() == 0L)
            {
                break;
            }

            start = s.GetLinePosition();
            backSlashPresent = false;
        }

        throw new ImageDecodeException(StringTable.DecodeString(2109491095));
    }

    /// <summary>
    /// Reads two-byte units from just after the byte-order mark until a unit whose first byte is
    /// ')', then decodes them with Encoding.Unicode, which is UTF-16 little-endian. With convertMac
    /// true, the two bytes of each completed unit are swapped in the reader's line buffer, so
    /// big-endian data becomes little-endian in place. The literal must close on the current line,
    /// otherwise ImageDecodeException is thrown.
    /// </summary>
    private static DateTimeValue ReadLiteralT(StreamLineReader s, bool convertMac)
    {
        var start = s.GetLinePosition();

        while (s.GetLinePosition() < s.GetCurrentLine().Length)
        {
            if (s.GetCurrentLine()[s.GetLinePosition()] == ')')
            {
                var str = System.Text.Encoding.Unicode.GetString(s.GetCurrentLine(), start, s.GetLinePosition() - start);
                s.SetLinePosition(s.GetLinePosition() + 1);

                return new DateTimeValue(str);
            }

            s.SetLinePosition(s.GetLinePosition() + 2);
            if (convertMac && s.GetLinePosition() < s.GetCurrentLine().Length)
            {
                var c = s.GetCurrentLine()[s.GetLinePosition() - 1];
                s.GetCurrentLine()[s.GetLinePosition() - 1] = s.GetCurrentLine()[s.GetLinePosition() - 2];
                s.GetCurrentLine()[s.GetLinePosition() - 2] = c;
            }
        }

        throw new ImageDecodeException(StringTable.DecodeString(2109491156));
    }

    #endregion
}

/// <summary>
/// Shared helpers for loaders of typed structures in big-endian PSD streams; subclasses decide
/// whether a stream fits and how to load it.
/// </summary>
internal abstract class OsTypeStructureLoaderBase : Aspose.PSD.FileFormats.Psd.Layers.LayerResources.IOSTypeStructureLoader
{
    #region Methods

    public abstract bool CanLoad(Aspose.PSD.StreamContainer streamContainer);

    public abstract Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure Load(Aspose.PSD.StreamContainer streamContainer);

    /// <summary>
    /// Reads an optional class id bounded by the marker p. If the next four bytes equal p, there is
    /// no class id, and NullClassId is returned with the marker consumed. Otherwise the four bytes
    /// are put back and a variable-length id is read, which must be followed by p or a
    /// PsdImageException naming type is thrown.
    /// </summary>
    protected internal static Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID ReadClassId(
        Aspose.PSD.StreamContainer streamContainer, Type type, int p)
    {
        var buf = PsdStringIO.ReadBytes(streamContainer, 4L);
        var num = BigEndianConverter.ReadInt32(buf, 0);
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID clsId;
        if (num == p)
        {
            return Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID.NullClassId();
        }
        else
        {
            streamContainer.Seek(-buf.Length, Aspose.PSD.SeekOrigin.Current);

            bool isUnicode;
            clsId = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(
                PsdStringIO.ReadVariableBytes(streamContainer, out isUnicode), isUnicode);

            buf = PsdStringIO.ReadBytes(streamContainer, 4L);
            num = BigEndianConverter.ReadInt32(buf, 0);
            if (num != p)
                throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109666807) + type.Name);

            return clsId;
        }
    }

    /// <summary>
    /// Skips an optional prefix and reports whether it did. A zero id must be followed by four more
    /// bytes. A positive id that is not a registered type is treated as a byte count to skip. A
    /// registered or negative id returns false, with the stream left after the four bytes read.
    /// </summary>
    protected static bool TryReadOsType(Aspose.PSD.StreamContainer container)
    {
        bool canLoad = false;
        var buf = new byte[4];

        if (container.Read(buf) == buf.Length)
        {
            int itemId = BigEndianConverter.ReadInt32(buf, 0);

            if (itemId == 0)
            {
                buf = new byte[4];
                if (container.Read(buf) == buf.Length)
                {
                    canLoad = true;
                }
            }
            else
            {
                //check registered types
                if (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructuresRegistry.IsRegisteredType(itemId))
                    return false;

                if (itemId < 0)
                    return false;

                canLoad = SkipBytes(container, itemId);
            }
        }
        return canLoad;
    }

    /// <summary>
    /// Reads and discards count bytes in chunks of at most 4096, so 10000 bytes go as 4096, 4096
    /// and 1808. A count of zero returns true without reading, and a short read returns false.
    /// </summary>
    private static bool SkipBytes(Aspose.PSD.StreamContainer container, int count)
    {
        var chunk = new byte[Math.Min(count, 4096)];
        while (count > 0)
        {
            if (count < chunk.Length)
                chunk = new byte[count];
            if (container.Read(chunk) != chunk.Length)
                return false;
            count -= chunk.Length;
        }
        return true;
    }

    /// <summary>
    /// Returns 0 when fewer than four bytes remain, which cannot be told apart from a stored zero.
    /// </summary>
    protected static int ReadInt32(Aspose.PSD.StreamContainer streamContainer)
    {
        int itemId = 0;
        var buf = new byte[4];
        if (streamContainer.Read(buf) == 4)
        {
            itemId = BigEndianConverter.ReadInt32(buf, 0);
        }
        return itemId;
    }

    /// <summary>
    /// Compares a type id read either after a skipped prefix or, when TryReadOsType fails, from the
    /// saved start position. In both cases the stream ends up just after the four compared bytes.
    /// </summary>
    protected static bool MatchesTypeId(Aspose.PSD.StreamContainer streamContainer, int type)
    {
        //store the current streamContainer's position
        long pos = streamContainer.Position;

        if (TryReadOsType(streamContainer))
        {
            return ReadInt32(streamContainer) == type;
        }

        streamContainer.Seek(pos, Aspose.PSD.SeekOrigin.Begin);
        return ReadInt32(streamContainer) == type;
    }

    #endregion
}

/// <summary>
/// Exception with the usual four constructors, including the serialization constructor used when an
/// instance is deserialized.
/// </summary>
internal sealed class ImageFormatException2 : ExceptionBase2
{
    #region Constructors

    public ImageFormatException2()
    {
    }

    public ImageFormatException2(string message)
        : base(message)
    {
    }

    public ImageFormatException2(string message, Exception inner)
        : base(message, inner)
    {
    }

    public ImageFormatException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}
