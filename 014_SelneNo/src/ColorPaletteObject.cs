/*
 * Decodes pixel data and models records for several file formats: a PSD divider layer that can
 * find its enclosing group, two decoders that undo 16-bit horizontal differencing, a raster loader
 * that converts source pixels to packed ARGB in parallel chunks, WMF escape and CDR vector-pattern
 * record readers, and a DWG base object holding owner handles, alongside small holders, maps,
 * fills and factories. The two decoders and the loader are driven by their base classes through
 * overridden hooks. Row-start hooks reset running state, copy hooks decode pixels, and skip hooks
 * advance that state without writing output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// A PSD layer carrying an IColorPalette. CreateDefault sets it up as a bounding section divider,
/// and GetOwner locates the group layer that encloses it inside its PsdImage.
/// </summary>
[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ColorPaletteObject : PsdLayer
{
    internal ColorPaletteObject(PsdHeader dataStream, IColorPalette icnsPalette)
    {
        this.SetHeader(dataStream);
        this.Palette = icnsPalette;
    }

    [SpecialName]
    public override bool IsGroupVisible()
    {
        // GetOwner can return null, for example before the layer is added to a PsdImage, and a
        // layer without an owning group is then treated as visible.
        PsdLayerGroup owner = this.GetOwner();
        return owner == null || owner.IsVisible();
    }

    public PsdLayerGroup GetOwner()
    {
        PsdImage rootImagingBlock;
        // Only a PsdImage container is searched, so a layer held by anything else, or by nothing,
        // has no owner.
        if ((rootImagingBlock = this.Container as PsdImage) == null)
            return null;
        // GetMarkerRange gives the marker pair around this layer, and element 1 is used as the
        // index of the enclosing group in GetLayers(). A negative value means the layer sits
        // outside any group.
        int index = new ItemList2(rootImagingBlock).GetMarkerRange(this)[1];
        if (index < 0)
            return null;
        // The cast throws InvalidCastException if the layer at that index is not a PsdLayerGroup.
        return (PsdLayerGroup) (object) rootImagingBlock.GetLayers()[index];
    }

    internal static ColorPaletteObject CreateDefault(PsdHeader dataStream, IColorPalette icnsPalette)
    {
        ColorPaletteObject layer = new ColorPaletteObject(dataStream, icnsPalette);
        // Two resources are set: a data block built from the decoded string, and a section setting
        // marked as a bounding section divider. The layer name below reuses the same decoded
        // string.
        layer.SetResources(new ResourceBase[2]
        {
            (ResourceBase) new DataBlock(StringDecoder.DecodeString(312894569)),
            (ResourceBase) new BlendModeSection(SectionType.BoundingSectionDivider, BlockFlag.Undefined)
        });
        layer.SetName(StringDecoder.DecodeString(312894569));
        // The GroupDivider flag matches the BoundingSectionDivider resource above, marking the
        // layer as a divider rather than pixel content.
        layer.SetFlags(ColorMode.GroupDivider);
        layer.SetOpacity(byte.MaxValue);
        layer.SetBlendModeKey(BlendModeKind.Normal);
        return layer;
    }
}

/// <summary>
/// Decodes horizontally differenced palette indices. Each sample is added to a running 16-bit sum,
/// and the sum, not the raw sample, selects the output color from the palette.
/// </summary>
internal sealed class IndexedPredictor : PackedPixelReader
{
    /// <summary>
    /// When this is 1, one source byte per sample is used, shifted into the high byte of the delta.
    /// Otherwise two bytes form a little-endian 16-bit delta.
    /// </summary>
    private readonly uint sampleMaxValue;
    private readonly int[] palette;
    /// <summary>
    /// Running sum carried between calls within a row; OnNewRow clears it so each row starts from
    /// zero.
    /// </summary>
    private ushort previousValue;

    public IndexedPredictor(int width, uint sampleMaxValue, int sampleStride, int bufferWidth, int[] palette, Rectangle boundRectangle)
      : base(width, sampleStride, bufferWidth, boundRectangle)
    {
        this.sampleMaxValue = sampleMaxValue;
        this.palette = palette;
    }

    protected override void CopyPixels(object buffer, ref int offset, byte[] source, int sourceOffset, int bytesCount, int samplesCount)
    {
        int[] numArray1 = (int[]) buffer;
        int[] numArray2 = this.palette;
        ushort num = this.previousValue;
        for (int index = 0; index < samplesCount; ++index)
        {
            // Example with two-byte deltas: previous 0x0010 and bytes 0x05, 0x01 give 0x0010 +
            // 0x0105 = 0x0115. Sums past 0xFFFF wrap because of the ushort cast.
            num = this.sampleMaxValue == 1U ? (ushort) ((uint) num + ((uint) source[sourceOffset] << 8)) : (ushort) ((int) num + ((int) source[sourceOffset] | (int) source[sourceOffset + 1] << 8));
            // The sum indexes the palette directly, so the palette needs an entry for every sum
            // reached; a larger index throws IndexOutOfRangeException.
            numArray1[offset++] = numArray2[(int) num];
            sourceOffset += 2;
        }
        // Saved so the next call in the same row continues the accumulation from here.
        this.previousValue = num;
    }

    protected override void OnNewRow()
    {
        this.previousValue = (ushort) 0;
    }

    /// <summary>
    /// Handles samples the base class skips. The running sum is advanced with the same arithmetic
    /// but nothing is written, so later samples in the row still decode to the right palette index.
    /// </summary>
    protected override void OnPixelRun(byte[] source, int sourceOffset, int bytesCount, int samplesCount)
    {
        ushort num = this.previousValue;
        for (int index = 0; index < samplesCount; ++index)
        {
            num = this.sampleMaxValue == 1U ? (ushort) ((uint) num + ((uint) source[sourceOffset] << 8)) : (ushort) ((int) num + ((int) source[sourceOffset] | (int) source[sourceOffset + 1] << 8));
            sourceOffset += 2;
        }
        this.previousValue = num;
    }
}

/// <summary>
/// Plain mutable holder for offsets, size, strides, depth and two chunk headers. It computes
/// nothing and checks no ranges, so values are stored exactly as given.
/// </summary>
internal sealed class ViewportState
{
    private int offsetX;
    private int offsetY;
    private int width;
    private int height;
    private int strideX;
    private int strideY;
    private int depth;
    private ChunkHeader2 primary;
    private ChunkHeader2 secondary;

    public int GetOffsetX()
    {
        return this.offsetX;
    }

    public void SetOffsetX(int value)
    {
        this.offsetX = value;
    }

    public int GetOffsetY()
    {
        return this.offsetY;
    }

    public void SetOffsetY(int value)
    {
        this.offsetY = value;
    }

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public int GetStrideX()
    {
        return this.strideX;
    }

    public void SetStrideX(int value)
    {
        this.strideX = value;
    }

    public int GetStrideY()
    {
        return this.strideY;
    }

    public void SetStrideY(int value)
    {
        this.strideY = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public ChunkHeader2 GetPrimary()
    {
        return this.primary;
    }

    public void SetPrimary(ChunkHeader2 value)
    {
        this.primary = value;
    }

    public ChunkHeader2 GetSecondary()
    {
        return this.secondary;
    }

    public void SetSecondary(ChunkHeader2 value)
    {
        this.secondary = value;
    }
}

/// <summary>
/// Overloads that set every element of a rectangular, jagged or flat array to one value.
/// </summary>
internal sealed class ArrayFill
{
    public static void Fill(int[,] array2d, int value)
    {
        for (int i = 0; i < array2d.GetLength(0); i++)
        {
            for (int j = 0; j < array2d.GetLength(1); j++)
                array2d[i, j] = value;
        }
    }

    /// <summary>
    /// For jagged arrays the inner length is read from row 0 and used for every row. Each row is
    /// therefore expected to be at least as long as row 0, and only that many leading elements are
    /// set in each row.
    /// </summary>
    public static void Fill(double[][] array2d, double value)
    {
        for (int i = 0; i < array2d.GetLength(0); i++)
        {
            for (int j = 0; j < array2d[0].Length; j++)
                array2d[i][j] = value;
        }
    }

    public static void Fill(double[] array, double value)
    {
        for (int i = 0; i < array.Length; i++)
            array[i] = value;
    }

    public static void Fill(int[][] array2d, int value)
    {
        for (int i = 0; i < array2d.GetLength(0); i++)
        {
            for (int j = 0; j < array2d[0].Length; j++)
                array2d[i][j] = value;
        }
    }
}

/// <summary>
/// Undoes horizontal differencing for pixels made of 16-bit channels. Each channel keeps its own
/// running sum, and each stored delta is replaced in place by the reconstructed value, in the
/// stream's byte order.
/// </summary>
internal sealed class HorizontalPredictor : PackedPixelDecoder
{
    private readonly int bytesPerPixel;
    private readonly int channelCount;
    /// <summary>
    /// One running sum per channel, kept across calls within a row and cleared by OnRowStart.
    /// </summary>
    private readonly int[] previousValues;
    private readonly bool isLittleEndian;

    public HorizontalPredictor(
      int bitsPerPixel,
      int samplesPerPixel,
      int bufferWidth,
      Rectangle boundRectangle,
      TiffByteOrder byteOrder)
      : base(bitsPerPixel, samplesPerPixel, bufferWidth, boundRectangle)
    {
        // Example: 48 bits per pixel gives bytesPerPixel 6 and channelCount 3.
        this.bytesPerPixel = bitsPerPixel / 8;
        this.isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
        this.channelCount = this.bytesPerPixel / 2;
        this.previousValues = new int[this.channelCount];
    }

    protected override void CopyPixels(
      ref int offset,
      byte[] sourceBuffer,
      int sourceOffset,
      int scanlineSize,
      int linesPerStrip)
    {
        // Sums are worked on in a local copy and stored back at the end, so previousValues holds
        // the sums after the last processed pixel once the call returns.
        int[] numArray = new int[this.channelCount];
        Array.Copy((Array) this.previousValues, (Array) numArray, this.channelCount);
        if (this.isLittleEndian)
        {
            // The outer loop runs linesPerStrip times, handling one pixel of bytesPerPixel bytes
            // per pass.
            for (int index1 = 0; index1 < linesPerStrip; ++index1)
            {
                for (int index2 = 0; index2 < this.channelCount; ++index2)
                {
                    // The delta is read as a signed 16-bit value, low byte first, and the sum is
                    // masked to 16 bits. For example, sum 5 plus bytes 0xFF, 0xFF (delta -1) gives
                    // 4, and 0xFFFF plus 2 gives 1.
                    int num = (int) (short) ((int) sourceBuffer[sourceOffset + 2 * index2 + 1] << 8 | (int) sourceBuffer[sourceOffset + 2 * index2]);
                    numArray[index2] = numArray[index2] + num & (int) ushort.MaxValue;
                    // The reconstructed value overwrites the delta with its high byte at +1,
                    // keeping little-endian order.
                    sourceBuffer[sourceOffset + 2 * index2 + 1] = (byte) (numArray[index2] >> 8);
                    sourceBuffer[sourceOffset + 2 * index2] = (byte) numArray[index2];
                }
                sourceOffset += this.bytesPerPixel;
            }
        }
        else
        {
            for (int index1 = 0; index1 < linesPerStrip; ++index1)
            {
                for (int index2 = 0; index2 < this.channelCount; ++index2)
                {
                    // Big-endian path: the same arithmetic with the high byte first, and the
                    // result written back in that order.
                    int num = (int) (short) ((int) sourceBuffer[sourceOffset + 2 * index2] << 8 | (int) sourceBuffer[sourceOffset + 2 * index2 + 1]);
                    numArray[index2] = numArray[index2] + num & (int) ushort.MaxValue;
                    sourceBuffer[sourceOffset + 2 * index2] = (byte) (numArray[index2] >> 8);
                    sourceBuffer[sourceOffset + 2 * index2 + 1] = (byte) numArray[index2];
                }
                sourceOffset += this.bytesPerPixel;
            }
        }
        // The output position moves on by the number of pixels decoded in this call.
        offset += linesPerStrip;
        Array.Copy((Array) numArray, (Array) this.previousValues, this.channelCount);
    }

    protected override void OnRowStart()
    {
        // Sums restart at zero for each row, so the first pixel of a row is its own delta.
        Array.Clear((Array) this.previousValues, 0, this.previousValues.Length);
    }

    /// <summary>
    /// Advances the sums over pixels that are not copied out. Deltas are read without modifying the
    /// source, so pixels after the skipped span still reconstruct correctly.
    /// </summary>
    protected override void OnPixelsSkipped(byte[] source, int sourceOffset, int bytesCount, int samplesCount)
    {
        int[] numArray = new int[this.channelCount];
        Array.Copy((Array) this.previousValues, (Array) numArray, this.channelCount);
        if (this.isLittleEndian)
        {
            for (int index1 = 0; index1 < samplesCount; ++index1)
            {
                for (int index2 = 0; index2 < this.channelCount; ++index2)
                {
                    int num = (int) (short) ((int) source[sourceOffset + 2 * index2 + 1] << 8 | (int) source[sourceOffset + 2 * index2]);
                    numArray[index2] = numArray[index2] + num & (int) ushort.MaxValue;
                }
                sourceOffset += this.bytesPerPixel;
            }
        }
        else
        {
            for (int index1 = 0; index1 < samplesCount; ++index1)
            {
                for (int index2 = 0; index2 < this.channelCount; ++index2)
                {
                    int num = (int) (short) ((int) source[sourceOffset + 2 * index2] << 8 | (int) source[sourceOffset + 2 * index2 + 1]);
                    numArray[index2] = numArray[index2] + num & (int) ushort.MaxValue;
                }
                sourceOffset += this.bytesPerPixel;
            }
        }
        Array.Copy((Array) numArray, (Array) this.previousValues, this.channelCount);
    }
}

/// <summary>
/// Reads and writes WMF escape records. The 16-bit escape type comes first and selects, through
/// WmfEscapeFactory, the serializer that handles the rest of the record.
/// </summary>
internal sealed class WmfEscapeHandler : WmfRecordHandler2
{
    public override void ReadRecord(WmfObject wmfObject, WmfReader container, WmfRecord record)
    {
        WmfEscape wmfEscape = wmfObject as WmfEscape;
        // A non-WmfEscape object is rejected with an ArgumentException naming this handler and the
        // object's type.
        if (!(wmfObject is WmfEscape))
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        // The type has to be read before the body because it decides which serializer reads the
        // body.
        wmfEscape.EscapeType = (WmfMetafileEscapes) container.ReadInt16();
        WmfMetafileEscapes escapeType = wmfEscape.EscapeType;
        WmfEscapeRecordSerializer subFormatHandler = WmfEscapeFactory.Create(escapeType);
        wmfEscape.EscapeRecord = subFormatHandler.ReadEscapeRecord(container, record);
    }

    public override void WriteRecord(WmfObject wmfObject, BinaryStreamWriter container)
    {
        WmfEscape wmfEscape;
        if ((wmfEscape = wmfObject as WmfEscape) == null)
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        WmfEscapeRecordSerializer subFormatHandler = WmfEscapeFactory.Create(wmfEscape.EscapeType);
        // Write order mirrors ReadRecord (type, then body), so a written record reads back through
        // the same serializer.
        container.WriteShort((short) wmfEscape.EscapeType);
        subFormatHandler.WriteEscapeRecord(wmfEscape.EscapeRecord, container);
    }
}

/// <summary>
/// Holds two lists, items of T0 and integer counts, each element wrapped in ValueHolder3. Nothing
/// here ties the two lists' lengths together. The private object-typed accessors forward to the
/// typed ones, and their setters throw InvalidCastException for a value that is not the matching
/// list type.
/// </summary>
internal sealed class ItemHolder<T0> : ElementContainer
{
    private List<ValueHolder3<T0>> items;
    private List<ValueHolder3<int>> counts;

    public List<ValueHolder3<T0>> GetItems()
    {
        return this.items;
    }

    public void SetItems(List<ValueHolder3<T0>> value)
    {
        this.items = value;
    }

    public List<ValueHolder3<int>> GetCounts()
    {
        return this.counts;
    }

    public void SetCounts(List<ValueHolder3<int>> value)
    {
        this.counts = value;
    }

    private object GetItemsObject()
    {
        return (object) this.GetItems();
    }

    private void SetItemsObject(object value)
    {
        this.SetItems((List<ValueHolder3<T0>>) value);
    }

    private object GetCountsObject()
    {
        return (object) this.GetCounts();
    }

    private void SetCountsObject(object value)
    {
        this.SetCounts((List<ValueHolder3<int>>) value);
    }
}

[TagAttribute]
internal sealed class LabelConstants3
{
    /// <summary>
    /// PrimaryLabel and SecondaryLabel are decoded from the same id.
    /// </summary>
    public static readonly string PrimaryLabel = StringDecoder.DecodeString(312607342);
    public static readonly string SecondaryLabel = StringDecoder.DecodeString(312607342);
    public static readonly string TertiaryLabel = StringDecoder.DecodeString(312607308);
    public static readonly int AlphabetSize = 26;
    public static readonly int SegmentLength = 11;
}

/// <summary>
/// Static string-to-string map built when the class is first used; several keys share one value.
/// The initializer calls Add, so a repeated key would make type initialization throw.
/// </summary>
internal static class NameMap
{
    private static Dictionary<string, string> entries = new Dictionary<string, string>()
{ { StringDecoder.DecodeString(312674653), StringDecoder.DecodeString(312694298) }, { StringDecoder.DecodeString(312674622), StringDecoder.DecodeString(312694283) }, { StringDecoder.DecodeString(312701559), StringDecoder.DecodeString(312694298) }, { StringDecoder.DecodeString(312812689), StringDecoder.DecodeString(312695084) }, { StringDecoder.DecodeString(312701450), StringDecoder.DecodeString(312703847) }, { StringDecoder.DecodeString(313132571), StringDecoder.DecodeString(312519263) }, { StringDecoder.DecodeString(313132577), StringDecoder.DecodeString(312694298) }, { StringDecoder.DecodeString(312702458), StringDecoder.DecodeString(312695968) }, { StringDecoder.DecodeString(312702346), StringDecoder.DecodeString(312695884) }, { StringDecoder.DecodeString(312674884), StringDecoder.DecodeString(312694298) }, { StringDecoder.DecodeString(312702441), StringDecoder.DecodeString(312694298) }, { StringDecoder.DecodeString(312812175), StringDecoder.DecodeString(312694656) }, { StringDecoder.DecodeString(312812201), StringDecoder.DecodeString(313133515) }, { StringDecoder.DecodeString(312948155), StringDecoder.DecodeString(312695084) }, { StringDecoder.DecodeString(312702300), StringDecoder.DecodeString(312695084) }, { StringDecoder.DecodeString(312702311), StringDecoder.DecodeString(312695121) }, { StringDecoder.DecodeString(312702322), StringDecoder.DecodeString(312695121) }, { StringDecoder.DecodeString(312702211), StringDecoder.DecodeString(312695121) }, { StringDecoder.DecodeString(312702254), StringDecoder.DecodeString(312695121) }, { StringDecoder.DecodeString(312814036), StringDecoder.DecodeString(313133533) }, { StringDecoder.DecodeString(313133520), StringDecoder.DecodeString(312694298) }, { StringDecoder.DecodeString(313133553), StringDecoder.DecodeString(312694298) }, { StringDecoder.DecodeString(312702257), StringDecoder.DecodeString(312695121) }, { StringDecoder.DecodeString(312699894), StringDecoder.DecodeString(312695084) }, { StringDecoder.DecodeString(312813690), StringDecoder.DecodeString(312695084) }, { StringDecoder.DecodeString(312814507), StringDecoder.DecodeString(312695084) }, { StringDecoder.DecodeString(312814520), StringDecoder.DecodeString(312695084) }, { StringDecoder.DecodeString(312812280), StringDecoder.DecodeString(312695084) }, { StringDecoder.DecodeString(312676179), StringDecoder.DecodeString(312694656) }, { StringDecoder.DecodeString(312947434), StringDecoder.DecodeString(312695084) }, { StringDecoder.DecodeString(312812217), StringDecoder.DecodeString(312695084) }, { StringDecoder.DecodeString(312812096), StringDecoder.DecodeString(312690894) }, { StringDecoder.DecodeString(312812136), StringDecoder.DecodeString(312813004) }, { StringDecoder.DecodeString(312812062), StringDecoder.DecodeString(312812995) }, { StringDecoder.DecodeString(313133443), StringDecoder.DecodeString(312938322) }, { StringDecoder.DecodeString(312812149), StringDecoder.DecodeString(312694656) }, { StringDecoder.DecodeString(312813065), StringDecoder.DecodeString(312697388) }, { StringDecoder.DecodeString(312703387), StringDecoder.DecodeString(312695084) }, { StringDecoder.DecodeString(312703338), StringDecoder.DecodeString(312695121) }, { StringDecoder.DecodeString(312703234), StringDecoder.DecodeString(312694815) }, { StringDecoder.DecodeString(312703206), StringDecoder.DecodeString(312695121) }, { StringDecoder.DecodeString(312676531), StringDecoder.DecodeString(313133483) } };

    /// <summary>
    /// Returns the field itself, so changes a caller makes to the dictionary are seen by every
    /// other caller.
    /// </summary>
    public static Dictionary<string, string> GetEntries()
    {
        return NameMap.entries;
    }

    /// <summary>
    /// Replaces the map for all callers; null is accepted here and would then be returned by
    /// GetEntries.
    /// </summary>
    public static void SetEntries(Dictionary<string, string> value)
    {
        NameMap.entries = value;
    }
}

/// <summary>
/// Wraps a StreamEncoder and compares bytes of its buffer with the sequence returned by its target,
/// returning the bytes it read.
/// </summary>
internal sealed class StreamVerifier
{
    private StreamEncoder encoder;

    internal StreamVerifier(StreamEncoder ent)
    {
        this.encoder = ent;
    }

    /// <summary>
    /// The result has one element per buffer byte. Element 0 is first set to version + length,
    /// summed as long and truncated to int, and a readable non-empty buffer then overwrites it.
    /// </summary>
    internal int[] VerifyAndRead(uint version, uint length)
    {
        int[] numArray = new int[(int) this.encoder.GetBuffer().Length];
        numArray[0] = (int) ((long) version + (long) length);
        if (this.encoder.GetBuffer().Length > 0L && this.encoder.GetBuffer().CanRead)
        {
            // Only the first half plus one bytes are compared and copied. For example, a 10-byte
            // buffer checks indices 0 to 5 and leaves 6 to 9 at zero.
            int count = (int) this.encoder.GetBuffer().Length / 2 + 1;
            byte[] array = this.encoder.GetBuffer().ToArray();
            for (int index = 0; index < count; ++index)
            {
                // A mismatch sets a thread-local value through RuntimeFlags without stopping the
                // loop.
                if (array[index] != (byte) this.encoder.GetTarget().bilw()[index])
                    RuntimeFlags.SetThreadLocalValue(150);
                numArray[index] = (int) array[index];
            }
            // The enabled flag is cleared after the comparison whether or not any byte differed.
            RuntimeFlags.SetEnabledFlag(false);
        }
        return numArray;
    }

    internal StreamEncoder GetStream()
    {
        return this.encoder;
    }

    internal void SetStream(StreamEncoder value)
    {
        this.encoder = value;
    }
}

/// <summary>
/// Base for loaders that convert a source pixel layout to RGB through DecoderState5 and pack the
/// result into ARGB ints. Subclasses supply the source format, the can-load test and the unpacking
/// of buffer ints into source bytes.
/// </summary>
internal abstract class RasterLoader : ISampleBuffer, IDisposable
{
    protected readonly PixelDataFormat PixelFormat = PixelDataFormat.Rgb24Bpp;
    private readonly DecoderState5 converter;
    private readonly StreamContainer sourceContainer;
    private readonly StreamContainer targetContainer;
    private readonly LoadOptions loadOptions;
    /// <summary>
    /// False when no stream was given or the subclass rejected it; in that case the constructor
    /// sets no other field.
    /// </summary>
    private bool hasMore;

    [SpecialName]
    public bool HasMore()
    {
        return this.hasMore;
    }

    private void SetHasMore(bool value)
    {
        this.hasMore = value;
    }

    protected abstract PixelDataFormat GetSourceFormat();

    protected abstract byte[] ConvertPixels(int[] buffer, int offset, int samplesCount, byte[] sourceBuffer);

    protected abstract bool CanLoadStream(Stream stream);

    /// <summary>
    /// CanLoadStream and GetSourceFormat are called here, before any derived constructor body runs,
    /// so overrides must not rely on fields that a derived constructor sets.
    /// </summary>
    protected RasterLoader(Stream stream, LoadOptions loadOptions, Rectangle bounds, bool checkHeader)
    {
        this.SetHasMore(stream != null && this.CanLoadStream(stream));
        if (!this.HasMore())
            return;
        this.converter = new DecoderState5();
        this.sourceContainer = new StreamContainer(stream);
        // Converted output goes to a stream from EmbeddedResources. Both containers are handed
        // back to ImageStreamCache in Dispose.
        Stream destStream = EmbeddedResources.CreateSecondaryResourceSource().Stream;
        this.targetContainer = new StreamContainer(destStream);
        this.converter.__n6cac6a16c00b4695a25146cd(this.sourceContainer, this.targetContainer, this.GetSourceFormat() == PixelDataFormat.Cmyk, this.GetSourceFormat() == PixelDataFormat.Cmyk);
        this.loadOptions = loadOptions;
        // loadOptions is assigned before ConfigureConverter because that method reads its license
        // values.
        this.ConfigureConverter(bounds);
    }

    /// <summary>
    /// Converts a region by splitting its rows into chunks processed in parallel, writing results
    /// back into buffer in place. An empty region returns at once.
    /// </summary>
    public void FillIntRegion(int[] buffer, Rectangle bounds)
    {
        int width = bounds.Width;
        int height = bounds.Height;
        int num1 = 128;
        if (width <= 0 || height <= 0)
            return;
        if (num1 <= 0)
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312928224));
        // Reconfiguring with the requested bounds gives the converter this region's size and
        // strides before the chunks run.
        this.ConfigureConverter(bounds);
        this.converter.bhot();
        int channelsCount = this.GetSourceFormat().ChannelsCount;
        int channelsCount2 = PixelDataFormat.Rgb24Bpp.ChannelsCount;
        // Rows are split into at most 128 chunks, with the remainder spread one row each over the
        // first chunks. Example: height 300 gives 128 chunks of 2 rows, plus one extra row for the
        // first 44, so chunk 44 starts at row 44*2+44 = 132.
        int val2 = Math.Min(num1, height);
        int num2 = height / val2;
        int num3 = height % val2;
        Parallel.For(0, val2, (Action<int>) (index =>
        {
            int num4 = num2 + (index < num3 ? 1 : 0);
            int num5 = (index * num2 + Math.Min(index, num3)) * width;
            int num6 = num4 * width;
            // Each chunk allocates its own byte buffers, and the offsets above give each chunk a
            // disjoint range of buffer.
            byte[] numArray1 = new byte[num6 * channelsCount];
            byte[] colors = new byte[num6 * channelsCount2];
            Rectangle chunkBounds = new Rectangle(0, 0, width, num4);
            // The chunk's ints are unpacked to source-format bytes, converted to RGB bytes, then
            // packed back over the same ints.
            this.ConvertPixels(buffer, num5, num6, numArray1);
            this.converter.cqra(chunkBounds, numArray1, 0, colors, 0);
            this.CopyRgbRows(buffer, num5, colors);
        }));
    }

    /// <summary>
    /// Only int buffers are supported; a call with a long buffer throws.
    /// </summary>
    public void FillLongRegion(long[] nativeBuffer, Rectangle bounds)
    {
        throw new NotSupportedException();
    }

    public void Dispose()
    {
        // Containers exist only when the constructor accepted the stream; otherwise there is
        // nothing to release.
        if (this.sourceContainer != null)
        {
            ImageStreamCache cache = (ImageStreamCache) ImageStreamCache.GetInstance();
            cache.ReleaseContainer(this.sourceContainer);
            cache.ReleaseContainer(this.targetContainer);
        }
    }

    /// <summary>
    /// Packs each RGB triple into an int with alpha 255 in the top byte; for example, bytes 0x10,
    /// 0x20, 0x30 become 0xFF102030. It steps by PixelFormat's channel count and reads three bytes
    /// per pixel.
    /// </summary>
    protected virtual void CopyRgbRows(int[] buffer, int offset, byte[] rgbSourceBuffer)
    {
        int channelsCount = this.PixelFormat.ChannelsCount;
        for (int index = 0; index < rgbSourceBuffer.Length; index += channelsCount)
            buffer[offset++] = (int) byte.MaxValue << 24 | (int) rgbSourceBuffer[index] << 16 | (int) rgbSourceBuffer[index + 1] << 8 | (int) rgbSourceBuffer[index + 2];
    }

    /// <summary>
    /// Sets up a bounds-sized conversion from the source format to PixelFormat with PaletteIgnore
    /// dithering. Strides are width times channel count, so width 100 with a four-channel source
    /// and three-channel output gives 400 and 300. License values come from loadOptions, or null
    /// and default when it is absent.
    /// </summary>
    private void ConfigureConverter(Rectangle bounds)
    {
        object licenseId = (object) null;
        ConversionFlags licenseState = default(ConversionFlags);
        if (this.loadOptions != null)
        {
            licenseId = this.loadOptions.VentureLicense;
            licenseState = this.loadOptions.PluginLicenseState;
        }
        DecoderState5 imageCodecOptions = this.converter;
        int width = bounds.Width;
        int height = bounds.Height;
        int stride = bounds.Width * this.GetSourceFormat().ChannelsCount;
        PixelDataFormat inputPixelDataFormat = this.GetSourceFormat();
        Rectangle sourceRectangle = bounds;
        PixelDataFormat dstPixelDataFormat = this.PixelFormat;
        int dstStride = bounds.Width * this.PixelFormat.ChannelsCount;
        DitheringMethods ditheringMethods = DitheringMethods.PaletteIgnore;
        int startDstPalette = 0;
        object ventureLicense = licenseId;
        ConversionFlags pluginLicenseState = licenseState;
        imageCodecOptions.cqqz(width, height, stride, null, inputPixelDataFormat, sourceRectangle, null, dstPixelDataFormat, dstStride, ditheringMethods, null, null, startDstPalette, ventureLicense, pluginLicenseState);
    }
}

/// <summary>
/// Reads a vector pattern chunk body: a 4-byte id followed by length - 4 bytes of data. The pattern
/// is then registered in the document's VectorPatterns under that id. Objects that are not
/// CdrVectorPattern are skipped without reading.
/// </summary>
internal sealed class VectorPatternReader : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader container, CdrObject obj, int length)
    {
        CdrVectorPattern cdrVectorPattern;
        if ((cdrVectorPattern = obj as CdrVectorPattern) == null)
            return;
        cdrVectorPattern.Id = reader.ReadInt32();
        cdrVectorPattern.Data = reader.ReadBytes(length - 4);
        container.CdrDocument.VectorPatterns.Add(cdrVectorPattern.Id, cdrVectorPattern);
    }
}

/// <summary>
/// Base for DWG-backed objects. The constructor registers two handle-typed string properties, one
/// with group code 360 and one with 330, which are exposed as HardOwner and SoftOwner.
/// </summary>
[TagAttribute]
internal abstract class DwgObjectBase : DxfObject, IDwgObject, DatabaseObject
{
    private StringProperty hardOwner;
    private StringProperty softOwner;

    public DwgObjectBase()
    {
        this.hardOwner = new StringProperty(CadGroupCode.Cad360, AttributeFlag.Handle);
        this.softOwner = new StringProperty(CadGroupCode.Cad330, AttributeFlag.Handle);
        this.AddEntry(string.Empty, this.hardOwner);
        this.AddEntry(string.Empty, this.softOwner);
    }

    public string HardOwner
    {
        get
        {
            return this.hardOwner.Value;
        }
        set
        {
            this.hardOwner.Value = value;
        }
    }

    public string SoftOwner
    {
        get
        {
            return this.softOwner.Value;
        }
        set
        {
            this.softOwner.Value = value;
        }
    }

    /// <summary>
    /// Reports whether the soft owner property holds a value, as tracked by StringProperty rather
    /// than by testing the string.
    /// </summary>
    public bool IsSoftOwnerSet
    {
        get
        {
            return this.softOwner.IsSet;
        }
    }

    internal StringProperty GetSoftOwnerRecord()
    {
        return this.softOwner;
    }

    internal void SetSoftOwnerRecord(StringProperty value)
    {
        this.softOwner = value;
    }

    /// <summary>
    /// None unless a subclass overrides it.
    /// </summary>
    public virtual DwgObjectKind2 DwgObjectType
    {
        get
        {
            return DwgObjectKind2.None;
        }
    }

    /// <summary>
    /// The base copy always runs first. The owner properties are taken from the source only when it
    /// is also a DwgObjectBase.
    /// </summary>
    internal override void CopyFrom(DxfObject obj)
    {
        DwgObjectBase abmHandledObject;
        base.CopyFrom(obj);
        if ((abmHandledObject = obj as DwgObjectBase) == null)
            return;
        this.hardOwner = abmHandledObject.hardOwner;
        this.softOwner = abmHandledObject.softOwner;
    }
}

/// <summary>
/// Splits packed ARGB ints into bytes in the order red, green, blue, alpha.
/// </summary>
[TagAttribute]
internal class ArgbToCmykConverter : IBlockEncoder
{
    /// <summary>
    /// Its length sets the output bytes per pixel, so it must be assigned before Encode runs or the
    /// call throws NullReferenceException.
    /// </summary>
    internal static int[] channelMap;

    public byte[] Encode(int[] pixels, int offset, int length)
    {
        if (pixels == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312971563));
        // A range ending past the array is rejected; for example, offset 8 with length 4 on a
        // 10-element array fails.
        if (offset + length > pixels.Length)
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312971582));
        byte[] numArray = new byte[length * ArgbToCmykConverter.channelMap.Length];
        for (int index = 0; index < length; ++index)
        {
            // Each pixel's output slot starts at its index times the CMYK channel count.
            int num1 = index * PixelDataFormat.Cmyk.ChannelsCount;
            // Example: 0x80112233 yields 0x11, 0x22, 0x33, 0x80.
            int num2 = pixels[offset + index];
            byte num3 = (byte) (num2 >> 16);
            byte num4 = (byte) (num2 >> 8);
            byte num5 = (byte) num2;
            byte num6 = (byte) (num2 >> 24);
            numArray[num1++] = num3;
            numArray[num1++] = num4;
            numArray[num1++] = num5;
            numArray[num1++] = num6;
        }
        return numArray;
    }
}

/// <summary>
/// Small constructors: a PaperSettings from two floats, and a fixed matrix with -1 on both diagonal
/// entries and zero translation.
/// </summary>
[TagAttribute]
internal sealed class GeometryFactory : FactoryBase
{
    public PaperSettings CreatePoint(float x, float y)
    {
        return new PaperSettings(x, y);
    }

    public TransformMatrix CreateInvertedMatrix()
    {
        return new TransformMatrix(-1f, 0.0f, 0.0f, -1f, 0.0f, 0.0f);
    }
}
