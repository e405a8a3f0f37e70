/*
 * Gathers separate pieces of an imaging and CAD library. Two WMF record handlers cast the object
 * to their record type and then move its fields in one fixed order, so what one method writes the
 * other reads back. A factory chooses an IStreamSource from the type of the first item in a state.
 * A cloneable list keeps view records. An adapter hands a raster image to loader interfaces and
 * may own it. There is also an EMF+ effect reader, a JSON-serialized bag of raw image sizes, a
 * big-endian header reader, and a dimension entity that writes three points as group codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Wmf.Objects;
using Newtonsoft.Json;
using SeekOrigin = SelneNo.SeekOrigin;

internal sealed class WmfSetTextJustificationHandler2 : WmfRecordHandler2
{
    /// <summary>
    /// The cast throws ArgumentException naming both the handler type and the object's type when
    /// the record is of the wrong kind, before any bytes are read.
    /// </summary>
    public override void ReadProperties(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        WmfSetTextJustification wmfSetTextJustification = wmfObject as WmfSetTextJustification;
        if (wmfSetTextJustification == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }
        // BreakCount comes before BreakExtra, each one 16-bit word; WriteProperties writes them in
        // the same order, so the two must change together.
        wmfSetTextJustification.BreakCount = reader.ReadUInt16();
        wmfSetTextJustification.BreakExtra = reader.ReadUInt16();
    }

    public override void WriteProperties(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        WmfSetTextJustification wmfSetTextJustification = wmfObject as WmfSetTextJustification;
        if (wmfSetTextJustification == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        }
        writer.WriteWord(wmfSetTextJustification.BreakCount);
        writer.WriteWord(wmfSetTextJustification.BreakExtra);
    }
}

internal sealed class WmfFloodFillHandler2 : WmfRecordHandler2
{
    public override void ReadProperties(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        WmfFloodFill wmfFloodFill = wmfObject as WmfFloodFill;
        if (wmfFloodFill == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }
        // The field order is color, then Y, then X, with Y ahead of X; WriteProperties keeps this
        // order for the round trip.
        wmfFloodFill.ColorRef = reader.ReadColor();
        wmfFloodFill.YStart = reader.ReadInt16();
        wmfFloodFill.XStart = reader.ReadInt16();
    }

    public override void WriteProperties(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        WmfFloodFill wmfFloodFill = wmfObject as WmfFloodFill;
        if (wmfFloodFill == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        }
        writer.WriteColorRef(wmfFloodFill.ColorRef);
        writer.WriteShort(wmfFloodFill.YStart);
        writer.WriteShort(wmfFloodFill.XStart);
    }
}

internal static class LoaderFactory3
{
    /// <summary>
    /// Picks a source from the first item. A TreeNode2 of priority 1 first has that item wrapped,
    /// then a lone ColorProfileEntry gives TokenStreamReader, ArrayValue gives OptOutItemCollector,
    /// ByteSegment2 gives TileSumCalculator, and anything else is rejected.
    /// </summary>
    public static IStreamSource CreateLoader(ShapeStateBase state, PostScriptContext context)
    {
        PixelDataReader reader = new PixelDataReader(state, context.PsState.cmlm());
        object[] array = state.GetItems();
        bool flag = state.IsEnabled();
        // An empty item array makes this index throw IndexOutOfRangeException before any type
        // checks run.
        object value = array[0];
        if (state is TreeNode2)
        {
            if (state.GetPriority() == 1)
            {
                ColorProfileEntry entry = value as ColorProfileEntry;
                BitUnpackStream data;
                if (entry != null)
                {
                    // The BitUnpackStream is bounded by state.GetLength() and reads from the
                    // entry's TokenReader; a ByteSegment2 item is unpacked the same way below.
                    data = new BitUnpackStream((Stream)entry.TokenReader, state.GetLength());
                }
                else
                {
                    ByteSegment2 segment = value as ByteSegment2;
                    if (segment != null)
                    {
                        data = new BitUnpackStream(segment, state.GetLength());
                    }
                    else
                    {
                        throw new NotImplementedException(StringDecoder.DecodeString(312950765) + ((value != null) ? value.ToString() : null));
                    }
                }
                // The wrapped entry is stored back into array[0] as well as value, because the
                // array itself is what the returned reader receives.
                value = array[0] = new ColorProfileEntry(data, false);
            }
        }
        // A ColorProfileEntry leads to TokenStreamReader only when it is the single item; with
        // more items the checks below decide.
        if (array.Length == 1 && value is ColorProfileEntry)
        {
            return new TokenStreamReader(flag, array, reader);
        }
        if (value is ArrayValue)
        {
            return new OptOutItemCollector(context, flag, array, reader);
        }
        if (!(value is ByteSegment2))
        {
            throw new NotSupportedException(StringDecoder.DecodeString(312950774));
        }
        return new TileSumCalculator(flag, array, reader);
    }
}

[Tag]
internal sealed class SymbolTableCollection : NonGenericList, ICloneable
{
    /// <summary>
    /// Holds the same List instance that was passed to the base constructor, so entries added here
    /// can also be seen through the base list.
    /// </summary>
    private readonly List<ViewRecord> items;

    private TableState groupCodes;

    public SymbolTableCollection()
        : base((IList)new List<ViewRecord>())
    {
        items = (List<ViewRecord>)list;
        groupCodes = new TableState();
    }

    /// <summary>
    /// The clone gets the entries that ToArray returns, in the same order. Its groupCodes is
    /// replaced by the result of TableState.Clone instead of pointing to this instance's field.
    /// </summary>
    public object Clone()
    {
        SymbolTableCollection clone = new SymbolTableCollection();
        clone.AddItems(items.ToArray());
        clone.groupCodes = (TableState)groupCodes.Clone();
        return clone;
    }

    /// <summary>
    /// Appends in order and keeps duplicates; a null array makes AddRange throw
    /// ArgumentNullException.
    /// </summary>
    public void AddItems(ViewRecord[] cadEntities)
    {
        items.AddRange(cadEntities);
    }

    public TableState CadSymbolTableGroupCodes
    {
        get
        {
            return groupCodes;
        }
        // The setter does no null check, so Clone would fail on a null groupCodes.
        set
        {
            groupCodes = value;
        }
    }
}

internal class RasterImageAdapter : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private RasterImage image;
    private bool releaseImage;

    /// <summary>
    /// An image loaded from a stream or a file belongs to the adapter and is disposed with it.
    /// </summary>
    public RasterImageAdapter(Stream imageStream)
    {
        Initialize(Image.Load(imageStream), true);
    }

    public RasterImageAdapter(string fileName)
    {
        Initialize(Image.Load(fileName), true);
    }

    /// <summary>
    /// The caller decides here whether disposing the adapter also disposes the image it passes in.
    /// </summary>
    public RasterImageAdapter(RasterImage image, bool releaseImageInDispose)
    {
        Initialize(image, releaseImageInDispose);
    }

    public RasterImage RasterImage
    {
        get
        {
            return image;
        }
    }

    public virtual bool IsRawDataAvailable
    {
        get
        {
            return image.IsRawDataAvailable;
        }
    }

    public RawDataSettings RawDataSettings
    {
        get
        {
            return image.RawDataSettings;
        }
    }

    public void LoadRawData(Rectangle area, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
    {
        image.LoadRawData(area, rawDataSettings, loader);
    }

    public void LoadPartialArgb32Pixels(Rectangle area, IPartialArgb32PixelLoader loader)
    {
        image.LoadPartialArgb32Pixels(area, loader);
    }

    /// <summary>
    /// Only an owned image is disposed and cleared; an image the caller still holds is left open.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (releaseImage)
        {
            image.Dispose();
            image = null;
        }
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// A null image and an image that is not a RasterImage both raise ArgumentException. For the
    /// second case the catch disposes an owned image before rethrowing, so a failed constructor
    /// does not keep a loaded image open.
    /// </summary>
    private void Initialize(Image image, bool releaseImageInDispose)
    {
        if (image == null)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312536075));
        }
        try
        {
            RasterImage rasterImage = image as RasterImage;
            if (rasterImage == null)
            {
                throw new ArgumentException(StringDecoder.DecodeString(312916031));
            }
            this.image = rasterImage;
            releaseImage = releaseImageInDispose;
        }
        catch
        {
            if (releaseImageInDispose)
            {
                image.Dispose();
            }
            throw;
        }
    }
}

internal sealed class BrightnessContrastReader
{
    /// <summary>
    /// Reads two little-endian 32-bit integers through BinaryReader, brightness first and then
    /// contrast, 8 bytes in all; a short stream throws EndOfStreamException.
    /// </summary>
    public static EmfPlusBrightnessContrastEffect ReadBrightnessContrastEffect(BinaryReader br)
    {
        EmfPlusBrightnessContrastEffect emfPlusBrightnessContrastEffect = new EmfPlusBrightnessContrastEffect();
        emfPlusBrightnessContrastEffect.BrightnessLevel = br.ReadInt32();
        emfPlusBrightnessContrastEffect.ContrastLevel = br.ReadInt32();
        return emfPlusBrightnessContrastEffect;
    }
}

/// <summary>
/// With OptIn, Json.NET serializes only members marked JsonProperty, and that includes these
/// private fields.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RawImageMetadata
{
    [JsonProperty]
    private ushort rawHeight;

    [JsonProperty]
    private ushort rawWidth;

    [JsonProperty]
    private ushort height;

    [JsonProperty]
    private ushort width;

    [JsonProperty]
    private ushort topMargin;

    [JsonProperty]
    private ushort leftMargin;

    [JsonProperty]
    private ushort imageHeight;

    [JsonProperty]
    private ushort imageWidth;

    [JsonProperty]
    private uint rawPitch;

    [JsonProperty]
    private double pixelAspect;

    [JsonProperty]
    private int flip;

    /// <summary>
    /// Starts as an 8-by-4 array of zeros; SetMask can replace it with an array of any shape, or
    /// with null.
    /// </summary>
    [JsonProperty]
    private int[,] mask = new int[8, 4];

    /// <summary>
    /// Json.NET builds the object through this empty constructor and then fills the marked fields
    /// directly.
    /// </summary>
    [JsonConstructor]
    public RawImageMetadata()
    {
    }

    public ushort GetRawHeight()
    {
        return rawHeight;
    }

    public void SetRawHeight(ushort value)
    {
        rawHeight = value;
    }

    public ushort GetRawWidth()
    {
        return rawWidth;
    }

    public void SetRawWidth(ushort value)
    {
        rawWidth = value;
    }

    public ushort GetHeight()
    {
        return height;
    }

    public void SetHeight(ushort value)
    {
        height = value;
    }

    public ushort GetWidth()
    {
        return width;
    }

    public void SetWidth(ushort value)
    {
        width = value;
    }

    public ushort GetTopMargin()
    {
        return topMargin;
    }

    public void SetTopMargin(ushort value)
    {
        topMargin = value;
    }

    public ushort GetLeftMargin()
    {
        return leftMargin;
    }

    public void SetLeftMargin(ushort value)
    {
        leftMargin = value;
    }

    public ushort GetImageHeight()
    {
        return imageHeight;
    }

    public void SetImageHeight(ushort value)
    {
        imageHeight = value;
    }

    public ushort GetImageWidth()
    {
        return imageWidth;
    }

    public void SetImageWidth(ushort value)
    {
        imageWidth = value;
    }

    public int GetFlip()
    {
        return flip;
    }

    public void SetFlip(int value)
    {
        flip = value;
    }

    /// <summary>
    /// Returns the stored array itself, so changes the caller makes show up in this object and in
    /// later serialization.
    /// </summary>
    public int[,] GetMask()
    {
        return mask;
    }

    public void SetMask(int[,] value)
    {
        mask = value;
    }

    public double GetPixelAspect()
    {
        return pixelAspect;
    }

    public void SetPixelAspect(double value)
    {
        pixelAspect = value;
    }

    public uint GetRawPitch()
    {
        return rawPitch;
    }

    public void SetRawPitch(uint value)
    {
        rawPitch = value;
    }
}

[Tag]
internal abstract class RecordReaderBase : IStreamProbe
{
    internal abstract int GetExpectedVersion();

    internal abstract PageFrameRecord CreateRecord();

    /// <summary>
    /// Reads 8 bytes as two big-endian integers: a signature checked against a fixed constant and a
    /// version checked against the subclass's GetExpectedVersion. A read of fewer than 8 bytes
    /// returns false.
    /// </summary>
    public bool IsValidHeader(StreamContainer data, int size)
    {
        bool result = false;
        byte[] array = new byte[8];
        if (data.Read(array) == 8)
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(array, 0);
            int version = ByteOrderConverter.ReadInt32BigEndian(array, 4);
            result = signature == 943868237 && GetExpectedVersion() == version;
        }
        return result;
    }

    public ResourceBase ReadHeader(StreamContainer data, int size)
    {
        // Skips 8 bytes, the same length IsValidHeader reads, then reads a 4-byte big-endian
        // value; that value is not kept, so the call only moves past the field.
        data.Seek(8L, SeekOrigin.Current);
        byte[] array = PsdIoHelpers.ReadBytes(data, 4L);
        ByteOrderConverter.ReadUInt32BigEndian(array, 0);
        // Marks where the record body starts; the padding step below measures alignment from this
        // point.
        long position = data.Position;
        PageFrameRecord record = CreateRecord();
        array = PsdIoHelpers.ReadBytes(data, 8L);
        // The next 8 bytes are a 4-character string checked against an expected value and a
        // big-endian version; the format version must be 4 and the descriptor version 16.
        WarpDescriptorBase.ThrowIfNotEqual(PsdIoHelpers.DecodeString(array, 0, 4), StringDecoder.DecodeString(312888491), StringDecoder.DecodeString(312893676));
        record.SetVersion(ByteOrderConverter.ReadInt32BigEndian(array, 4));
        WarpDescriptorBase.ThrowIfNotEqual(record.GetFormatVersion(), 4, StringDecoder.DecodeString(312893586));
        array = PsdIoHelpers.ReadBytes(data, 4L);
        record.SetWarpDescriptorVersion(ByteOrderConverter.ReadInt32BigEndian(array, 0));
        WarpDescriptorBase.ThrowIfNotEqual(record.GetWarpDescriptorVersion(), 16, StringDecoder.DecodeString(312893535));
        // ReadEntries returns the channel blocks and gives back the class name and class id
        // through out parameters, which are stored right after.
        record.SetChannels(ReadEntries(data, out var suffix, out var flags));
        record.SetWarpClassName(suffix);
        record.SetWarpClassId(flags);
        // Pads the body to a 4-byte boundary from the marked position. For example, 22 bytes read
        // gives 22 % 4 = 2, so it seeks 2 more to reach 24; a multiple of 4 needs no seek.
        if ((data.Position - position) % 4 != 0)
        {
            data.Seek(4 - (data.Position - position) % 4, SeekOrigin.Current);
        }
        return record;
    }

    /// <summary>
    /// Reads a swapped Unicode string, then a class id from a length-prefixed block, then a
    /// big-endian count. A count of zero or less yields an empty array.
    /// </summary>
    internal static KeyedStreamBlock[] ReadEntries(StreamContainer data, out string suffix, out ClassIdentifier flags)
    {
        suffix = PsdIoHelpers.ReadSwappedUnicodeString(data);
        flags = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(data));
        byte[] array = PsdIoHelpers.ReadBytes(data, 4L);
        List<KeyedStreamBlock> list = new List<KeyedStreamBlock>();
        int count = ByteOrderConverter.ReadInt32BigEndian(array, 0);
        for (int i = 0; i < count; i++)
        {
            // Each entry is tried first through FormatHandlerRegistry2.LoadImage on the underlying
            // stream. A null result falls back to reading a class id and a 4-byte code into a
            // KeyedDataBlock.
            KeyedStreamBlock block = FormatHandlerRegistry2.LoadImage(data.Stream);
            if (block == null)
            {
                ClassIdentifier flags2 = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(data));
                int code = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(data, 4L), 0);
                block = new KeyedDataBlock(flags2, code);
            }
            list.Add(block);
        }
        return list.ToArray();
    }
}

[Tag]
internal class DimensionEntity2 : ImageMetadata2
{
    protected Vector3D secondPoint;

    protected Vector3D thirdPoint;

    protected Vector3D firstPoint;

    /// <summary>
    /// Each point is built with its X, Y and Z group codes (12/22/32, 13/23/33, 14/24/34) and
    /// registered on this entity under the same decoded key.
    /// </summary>
    public DimensionEntity2()
    {
        firstPoint = new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032);
        secondPoint = new Vector3D(CadGroupCode.Cad013, CadGroupCode.Cad023, CadGroupCode.Cad033);
        thirdPoint = new Vector3D(CadGroupCode.Cad014, CadGroupCode.Cad024, CadGroupCode.Cad034);
        firstPoint.SaveTo(StringDecoder.DecodeString(312960134), this);
        secondPoint.SaveTo(StringDecoder.DecodeString(312960134), this);
        thirdPoint.SaveTo(StringDecoder.DecodeString(312960134), this);
        axab(DxfEntityType.DIMENSION);
        SetBounds((MeshQuality)1);
    }

    public Vector3D GetSecondPoint()
    {
        return secondPoint;
    }

    public void SetSecondPoint(Vector3D value)
    {
        secondPoint = value;
    }

    public Vector3D GetThirdPoint()
    {
        return thirdPoint;
    }

    public void SetThirdPoint(Vector3D value)
    {
        thirdPoint = value;
    }

    public Vector3D GetFirstPoint()
    {
        return firstPoint;
    }

    public void SetFirstPoint(Vector3D value)
    {
        firstPoint = value;
    }

    public override DwgObjectKind2 DwgObjectType
    {
        get
        {
            return DwgObjectKind2.DIMENSION;
        }
    }

    /// <summary>
    /// Base state is copied first. A source that is not a DimensionEntity2 contributes only that
    /// base state, and the three points stay as they are.
    /// </summary>
    internal override void CopyFrom(DxfObject source)
    {
        base.CopyFrom(source);
        DimensionEntity2 other = source as DimensionEntity2;
        if (other == null)
        {
            return;
        }
        firstPoint = other.firstPoint;
        secondPoint = other.secondPoint;
        thirdPoint = other.thirdPoint;
    }

    /// <summary>
    /// The first point is written through WriteProperty with its group codes. The second and third
    /// go through WriteField, with codes 13/23/33 and 14/24/34 formatted in invariant culture so
    /// the digits do not depend on the thread culture.
    /// </summary>
    internal void WriteCoordinates(DocumentWriter codes, StreamContainer writer)
    {
        codes.WriteProperty(EntriesByHandle, writer, CadGroupCode.Cad012, GetFirstPoint().X, StringDecoder.DecodeString(312960134));
        codes.WriteProperty(EntriesByHandle, writer, CadGroupCode.Cad022, GetFirstPoint().Y, StringDecoder.DecodeString(312960134));
        codes.WriteProperty(EntriesByHandle, writer, CadGroupCode.Cad032, GetFirstPoint().Z, StringDecoder.DecodeString(312960134));
        int num = 13;
        codes.WriteField(writer, num.ToString(CultureInfo.InvariantCulture), GetSecondPoint().X, AutoCadVersion.NONE, 3, 1);
        num = 23;
        codes.WriteField(writer, num.ToString(CultureInfo.InvariantCulture), GetSecondPoint().Y, AutoCadVersion.NONE, 3, 1);
        num = 33;
        codes.WriteField(writer, num.ToString(CultureInfo.InvariantCulture), GetSecondPoint().Z, AutoCadVersion.NONE, 3, 1);
        num = 14;
        codes.WriteField(writer, num.ToString(CultureInfo.InvariantCulture), GetThirdPoint().X, AutoCadVersion.NONE, 3, 1);
        num = 24;
        codes.WriteField(writer, num.ToString(CultureInfo.InvariantCulture), GetThirdPoint().Y, AutoCadVersion.NONE, 3, 1);
        num = 34;
        codes.WriteField(writer, num.ToString(CultureInfo.InvariantCulture), GetThirdPoint().Z, AutoCadVersion.NONE, 3, 1);
    }

    /// <summary>
    /// The write order is metadata, then one tagged field, then coordinates, then xdata; the output
    /// follows that order.
    /// </summary>
    internal override void Save(DocumentWriter codes, StreamContainer writer)
    {
        WriteMetadata(codes, writer);
        codes.WriteField(writer, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960134), AutoCadVersion.NONE, 3, 1);
        WriteCoordinates(codes, writer);
        codes.WriteXdata(writer, XdataContainer);
    }
}
