/*
 * Holds and moves the data of image records. RasterImageHeader carries the dimensions, offsets and
 * flags of a raster image, and reports a resolution setting taken from a primary or, failing that,
 * a fallback resolution source. SerializedRecord writes a big-endian body whose length GetCrc
 * computes from the same two conditions WriteBody checks. The RecordSerializer4 and HeaderCodec
 * subclasses each read fixed fields from a BinaryReader into a new wrapper object built around the
 * incoming packet, then replace the caller's reference with that object. The remaining types are
 * plain holders whose fields stay at their defaults until set.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using ZenviNor;

internal sealed class RasterImageHeader : MetadataContext
{
    private uint pixelWidth;

    private uint pixelHeight;

    private uint bitDepth;

    private uint compression;

    private uint[] paletteIndices;

    private ScanSegmentState header;

    private RgbTriple[] tiles;

    private uint dataOffset;

    private uint dataLength;

    private bool isCompressed;

    private uint xOffset;

    private uint yOffset;

    private uint stripCount;

    private bool hasAlpha;

    private uint scanlineSize;

    private uint tileWidth;

    private uint tileHeight;

    private uint planeCount;

    private uint rowStride;

    private uint clipLeft;

    private uint clipTop;

    private bool hasResolution;

    private ResolutionInfo primaryResolution;

    private ResolutionInfo fallbackResolution;

    /// <summary>
    /// A new header starts with an empty ScanSegmentState, no resolution sources and hasResolution
    /// false; every numeric field starts at 0 and the palette and tile arrays start as null.
    /// </summary>
    public RasterImageHeader()
    {
        SetHeader(new ScanSegmentState());
        SetPrimaryResolution(null);
        SetFallbackResolution(null);
        SetHasResolution(false);
    }

    public uint GetPixelWidth()
    {
        return pixelWidth;
    }

    public void SetPixelWidth(uint value)
    {
        pixelWidth = value;
    }

    public uint GetPixelHeight()
    {
        return pixelHeight;
    }

    public void SetPixelHeight(uint value)
    {
        pixelHeight = value;
    }

    public uint GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(uint value)
    {
        bitDepth = value;
    }

    public uint GetCompression()
    {
        return compression;
    }

    public void SetCompression(uint value)
    {
        compression = value;
    }

    public uint[] GetPaletteIndices()
    {
        return paletteIndices;
    }

    public void SetPaletteIndices(uint[] value)
    {
        paletteIndices = value;
    }

    public ScanSegmentState GetHeader()
    {
        return header;
    }

    public void SetHeader(ScanSegmentState value)
    {
        header = value;
    }

    public RgbTriple[] GetTiles()
    {
        return tiles;
    }

    public void SetTiles(RgbTriple[] value)
    {
        tiles = value;
    }

    public uint GetDataOffset()
    {
        return dataOffset;
    }

    public void SetDataOffset(uint value)
    {
        dataOffset = value;
    }

    public uint GetDataLength()
    {
        return dataLength;
    }

    public void SetDataLength(uint value)
    {
        dataLength = value;
    }

    public bool GetIsCompressed()
    {
        return isCompressed;
    }

    public void SetIsCompressed(bool value)
    {
        isCompressed = value;
    }

    public uint GetXOffset()
    {
        return xOffset;
    }

    public void SetXOffset(uint value)
    {
        xOffset = value;
    }

    public uint GetYOffset()
    {
        return yOffset;
    }

    public void SetYOffset(uint value)
    {
        yOffset = value;
    }

    public uint GetStripCount()
    {
        return stripCount;
    }

    public void SetStripCount(uint value)
    {
        stripCount = value;
    }

    public bool GetHasAlpha()
    {
        return hasAlpha;
    }

    public void SetHasAlpha(bool value)
    {
        hasAlpha = value;
    }

    public uint GetScanlineSize()
    {
        return scanlineSize;
    }

    public void SetScanlineSize(uint value)
    {
        scanlineSize = value;
    }

    public uint GetTileWidth()
    {
        return tileWidth;
    }

    public void SetTileWidth(uint value)
    {
        tileWidth = value;
    }

    public uint GetTileHeight()
    {
        return tileHeight;
    }

    public void SetTileHeight(uint value)
    {
        tileHeight = value;
    }

    public uint GetPlaneCount()
    {
        return planeCount;
    }

    public void SetPlaneCount(uint value)
    {
        planeCount = value;
    }

    public uint GetRowStride()
    {
        return rowStride;
    }

    public void SetRowStride(uint value)
    {
        rowStride = value;
    }

    public uint GetClipLeft()
    {
        return clipLeft;
    }

    public void SetClipLeft(uint value)
    {
        clipLeft = value;
    }

    public uint GetClipTop()
    {
        return clipTop;
    }

    public void SetClipTop(uint value)
    {
        clipTop = value;
    }

    [SpecialName]
    public override ResolutionSetting GetResolutionSetting()
    {
        ResolutionSetting result = null;
        if (GetHasResolution())
        {
            result = new ResolutionSetting();
            if (GetPrimaryResolution() != null)
            {
                result.HorizontalResolution = GetPrimaryResolution().ComputeSecondaryRatio();
                result.VerticalResolution = GetPrimaryResolution().ComputePrimaryRatio();
            }
            else if (GetFallbackResolution() != null)
            {
                result.HorizontalResolution = GetFallbackResolution().ComputeSecondaryRatio();
                result.VerticalResolution = GetFallbackResolution().ComputePrimaryRatio();
            }
        }
        return result;
    }

    public bool GetHasResolution()
    {
        return hasResolution;
    }

    public void SetHasResolution(bool value)
    {
        hasResolution = value;
    }

    public ResolutionInfo GetPrimaryResolution()
    {
        return primaryResolution;
    }

    public void SetPrimaryResolution(ResolutionInfo value)
    {
        primaryResolution = value;
    }

    public ResolutionInfo GetFallbackResolution()
    {
        return fallbackResolution;
    }

    public void SetFallbackResolution(ResolutionInfo value)
    {
        fallbackResolution = value;
    }
}

internal sealed class ClipRegion3 : ShapeBase2
{
    private Rectangle bounds;

    private Point[] corners;

    public Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    public Point[] GetCorners()
    {
        return corners;
    }

    public void SetCorners(Point[] value)
    {
        corners = value;
    }
}

internal abstract class ChildElement : ImageWrapper2
{
    private DataKind parent;

    public DataKind GetParent()
    {
        return parent;
    }

    public void SetParent(DataKind value)
    {
        parent = value;
    }
}

internal sealed class ItemCollection7 : ListWrapper
{
    /// <summary>
    /// Only the parameterless constructor points this field at the base list; the constructor
    /// taking a list leaves it as a separate, empty list.
    /// </summary>
    private List<ShallowCopyable> items = new List<ShallowCopyable>();

    public ItemCollection7(IList list)
    : base(list)
    {
    }

    public ItemCollection7()
    : base(new List<ShallowCopyable>())
    {
        items = (List<ShallowCopyable>)inner;
    }
}

[StringValue]
internal sealed class SerializedRecord : ChunkDescriptor
{
    private ArgbColor4 payload;

    private PsdColorMode source;

    /// <summary>
    /// Mode starts as Undefined, and while it is Undefined no mode bytes are written or counted.
    /// </summary>
    private PsdResolution mode = PsdResolution.Undefined;

    public SerializedRecord()
    {
    }

    /// <summary>
    /// Used for records built in code: it stores the color mode and resolution, and leaves the
    /// payload at its default.
    /// </summary>
    internal SerializedRecord(PsdColorMode initialState, PsdResolution technology)
    {
        SetSource(initialState);
        SetMode(technology);
    }

    public ArgbColor4 GetPayload()
    {
        return payload;
    }

    public void SetPayload(ArgbColor4 value)
    {
        payload = value;
    }

    [SpecialName]
    public override int GetSize()
    {
        return 1819501428;
    }

    [SpecialName]
    public override int GetCrc()
    {
        int num = 4;
        if ((uint)payload != 0u)
        {
            num += 8;
            if (mode != PsdResolution.Undefined)
            {
                num += 4;
            }
        }
        return num;
    }

    [SpecialName]
    public override int GetFlags()
    {
        return 0;
    }

    public PsdColorMode GetSource()
    {
        return source;
    }

    public void SetSource(PsdColorMode value)
    {
        source = value;
    }

    [SpecialName]
    public override int GetId()
    {
        return 943868237;
    }

    public PsdResolution GetMode()
    {
        return mode;
    }

    public void SetMode(PsdResolution value)
    {
        mode = value;
    }

    public override void WriteBody(StreamContainer container, int context)
    {
        // The order of writes is source, then marker and payload, then mode. The mode is written
        // only when the payload is nonzero, so a mode set on a record with no payload is dropped.
        // GetCrc must change whenever this layout does.
        WriteOwnHeader(container);
        container.Write(BigEndianConverter.Int32ToBigEndianBytes((int)GetSource()));
        if ((uint)payload != 0u)
        {
            container.Write(BigEndianConverter.Int32ToBigEndianBytes(943868237));
            container.Write(BigEndianConverter.UInt32ToBigEndianBytes((uint)GetPayload()));
            if (mode != PsdResolution.Undefined)
            {
                container.Write(BigEndianConverter.Int32ToBigEndianBytes((int)mode));
            }
        }
    }
}

internal sealed class JpjSerializer : RecordSerializer4
{
    /// <summary>
    /// Reads one Int32 into a SelectionOptions wrapped around the incoming packet, and hands that
    /// wrapper back through the ref parameter.
    /// </summary>
    public override bool Read(ref ImageWrapper2 sourcePacket, BinaryReader reader, DecoderTables3 settings)
    {
        SelectionOptions options = new SelectionOptions(sourcePacket);
        options.SetSelectionIndex(reader.ReadInt32());
        sourcePacket = options;
        return true;
    }

    public override void Write(ImageWrapper2 sourcePacket, BinaryWriter writer, ResourceHolder7 settings)
    {
        // Expects the packet to be the SelectionOptions made by Read, and writes back the single
        // Int32 that Read consumed.
        SelectionOptions options = sourcePacket as SelectionOptions;
        writer.Write(options.GetSelectionIndex());
    }
}

internal sealed class BlockSerializer5 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 sourcePacket, BinaryReader reader, DecoderTables3 settings)
    {
        ByteRangeRecord record = new ByteRangeRecord(sourcePacket);
        // Reads the start offset, the length and the payload length, in that order, as Int32s.
        record.SetStartOffset(reader.ReadInt32());
        record.SetLength(reader.ReadInt32());
        record.SetPayloadLength(reader.ReadInt32());
        // The byte block holds both lengths together; for example, a length of 10 and a payload
        // length of 6 read 16 bytes. A total of zero or less reads nothing and leaves the payload
        // unset.
        int count = record.GetLength() + record.GetPayloadLength();
        if (count > 0)
        {
            record.SetPayload(reader.ReadBytes(count));
        }
        sourcePacket = record;
        return true;
    }

    public override void Write(ImageWrapper2 sourcePacket, BinaryWriter writer, ResourceHolder7 settings)
    {
        // Writes no bytes; it only marks the image resource in the settings as unsupported.
        settings.ImageResource = CodecKind.Unsupported;
    }
}

internal sealed class Vector2Serializer2 : HeaderCodec
{
    public override bool Read(ref CadEntityFlags sourcePacket, BinaryReader reader, DecoderTables3 settings)
    {
        // Width and height are read as two Singles in that order, and Write emits them in the same
        // order, so the two methods must stay in step.
        PointScale scale = new PointScale(sourcePacket);
        scale.SetWidth(reader.ReadSingle());
        scale.SetHeight(reader.ReadSingle());
        sourcePacket = scale;
        return true;
    }

    public override void Write(CadEntityFlags sourcePacket, BinaryWriter writer, ResourceHolder7 settings)
    {
        PointScale scale = sourcePacket as PointScale;
        writer.Write(scale.GetWidth());
        writer.Write(scale.GetHeight());
    }
}

internal sealed class RecordGroup
{
    private uint version;

    private uint flags;

    /// <summary>
    /// Stays null until SetRecords is called; no constructor creates an empty list.
    /// </summary>
    private List<object> records;

    public uint GetVersion()
    {
        return version;
    }

    public void SetVersion(uint value)
    {
        version = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public List<object> GetRecords()
    {
        return records;
    }

    public void SetRecords(List<object> value)
    {
        records = value;
    }
}
