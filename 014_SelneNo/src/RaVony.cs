/*
 * Reads and writes several binary records; each handler parses fields in a fixed order and writes
 * them back in that same order. The EMF and EMF+ handlers replace the generic record passed by ref
 * with a typed record built from it and return true. BlockReader splits a byte array into
 * length-prefixed blocks and turns each into a reader chosen by its kind code. WmfBitmap16Io
 * handles a 16-bit WMF bitmap header and its bits. The rest are small holders: a slice enumerator,
 * Photoshop path resources kept in TIFF tags, a four-float struct and an ARGB loader that forwards
 * pixels into an image cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Tiff.PathResources;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

internal sealed class PolyBezierToHandler : EmfRecordHandlerBase {
    /// <summary>
    /// Layout: a bounds rectangle, an int32 point count, then that many points.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, ReadContext context) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezierTo emfPolyBezierTo = new SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezierTo(record);
        emfPolyBezierTo.Bounds = RectangleIO.ReadRectangle(reader);
        int count = reader.ReadInt32();
        emfPolyBezierTo.APoints = PointSerializer.ReadPoints(count, reader);
        record = emfPolyBezierTo;
        return true;
    }

    /// <summary>
    /// The count is written from APoints.Length, so it always matches the points that follow.
    /// record must be an EmfPolyBezierTo, since the as-cast gives null otherwise.
    /// </summary>
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, ConfigHolder config) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezierTo emfPolyBezierTo = record as SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezierTo;
        RectangleIO.WriteRectangle(writer, emfPolyBezierTo.Bounds);
        writer.Write(emfPolyBezierTo.APoints.Length);
        PointSerializer.WritePoints(writer, emfPolyBezierTo.APoints);
    }
}

internal sealed class SetPolyFillModeHandler : EmfRecordHandlerBase {
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, ReadContext context) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetPolyFillMode emfSetPolyFillMode = new SelneNo.FileFormats.Emf.Emf.Records.EmfSetPolyFillMode(record);
        // The int32 is cast without any range check, so unknown modes are kept and written back
        // unchanged.
        emfSetPolyFillMode.PolygonFillMode = (SelneNo.FileFormats.Emf.Emf.Consts.EmfPolygonFillMode)reader.ReadInt32();
        record = emfSetPolyFillMode;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, ConfigHolder config) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetPolyFillMode emfSetPolyFillMode = record as SelneNo.FileFormats.Emf.Emf.Records.EmfSetPolyFillMode;
        writer.Write((int)emfSetPolyFillMode.PolygonFillMode);
    }
}

internal static class WmfBitmap16Io {
    /// <summary>
    /// Reads the header fields in order and rejects any plane count other than 1. It then reads
    /// either the full bitmap or, when placeholderBits is set, just four bytes.
    /// </summary>
    internal static void ReadBitmap16(SelneNo.FileFormats.Wmf.Objects.WmfBitmap16 bitmap, WmfReader reader, bool placeholderBits) {
        bitmap.Type = reader.ReadInt16();
        bitmap.Width = reader.ReadInt16();
        bitmap.Height = reader.ReadInt16();
        bitmap.WidthBytes = reader.ReadInt16();
        bitmap.Planes = reader.ReadByte2();
        if (bitmap.Planes != 1) {
            throw new SelneNo.CoreExceptions.ImageLoadException(StringDecoder.DecodeString(312921550));
        }

        bitmap.BitsPixel = reader.ReadByte2();
        if (!placeholderBits) {
            // Each row is Width * BitsPixel bits rounded up to a whole 16-bit word, and WidthBytes
            // is read but not used. Example: width 10 at 1 bit gives (10 + 15) >> 4 = 1 word, or 2
            // bytes per row, so height 5 gives 10 bytes.
            int count = ((bitmap.Width * bitmap.BitsPixel + 15) >> 4 << 1) * bitmap.Height;
            bitmap.Bits = reader.ReadBytes(count);
        }
        else {
            bitmap.Bits = reader.ReadBytes(4);
        }
    }

    internal static void WriteBitmap16(SelneNo.FileFormats.Wmf.Objects.WmfBitmap16 bitmap, BinaryStreamWriter writer) {
        writer.WriteShort(bitmap.Type);
        writer.WriteShort(bitmap.Width);
        writer.WriteShort(bitmap.Height);
        writer.WriteShort(bitmap.WidthBytes);
        // Planes is always written as 1, the only value ReadBitmap16 accepts.
        writer.WriteByte2(1);
        writer.WriteByte2(bitmap.BitsPixel);
        // Null bits are written as four zero bytes, the same size as the placeholder read above.
        if (bitmap.Bits != null) {
            writer.WriteBytes(bitmap.Bits);
        }
        else {
            writer.WriteBytes(new byte[4]);
        }
    }
}

/// <summary>
/// Walks an ArraySlice2 by index. position starts at -1, so Current is meaningful only after
/// MoveNext returns true. Under OptIn, only the slice and the position are serialised.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class SubArrayEnumerator<T> : IEnumerator<T>, IEnumerator, IDisposable {
    [JsonProperty]
    private ArraySlice2<T> subArray;

    [JsonProperty]
    private int position;

    public T Current => subArray[position];

    object IEnumerator.Current => Current;

    public SubArrayEnumerator(ArraySlice2<T> subArray) {
        if (subArray == null) {
            throw new ArgumentNullException(StringDecoder.DecodeString(312983826));
        }

        this.subArray = subArray;
        Reset();
    }

    public bool MoveNext() {
        // Keeps incrementing past the end, so every later call still returns false.
        position++;
        return position < subArray.Length;
    }

    public void Reset() {
        position = -1;
    }

    public void Dispose() {
    }
}

internal sealed class EndContainerHandler : EmfPlusRecordCodec {
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, BinaryReader reader, ReadContext context) {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusEndContainer emfPlusEndContainer = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusEndContainer(record);
        // A single int32 field, which WriteRecord writes back in the same form.
        emfPlusEndContainer.StackIndex = reader.ReadInt32();
        record = emfPlusEndContainer;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, BinaryWriter writer, ConfigHolder config) {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusEndContainer emfPlusEndContainer = record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusEndContainer;
        writer.Write(emfPlusEndContainer.StackIndex);
    }
}

[Tag]
internal sealed class DefaultProviderFactory : IHasTransformer {
    /// <summary>
    /// Returns a new ExtrudedSurfaceEntity on each call.
    /// </summary>
    public StyledElement GetTransformer() {
        return new ExtrudedSurfaceEntity();
    }
}

[Tag]
internal sealed class BlockReader {
    private byte[] data;

    private int position;

    private SurfaceState surfaceState;

    /// <summary>
    /// Keeps the given array without copying it; reading starts at offset 0.
    /// </summary>
    public BlockReader(byte[] data, SurfaceState surfaceState) {
        this.data = data;
        this.position = 0;
        this.surfaceState = surfaceState;
    }

    /// <summary>
    /// Layout: an int32 that must equal the array length, an int32 block count, then for each block
    /// an int32 length that includes its 8-byte header, an int32 kind and the payload. Example: a
    /// 28-byte array holding 28, 1, 20, 2 and 12 payload bytes yields one TriColorParameters over
    /// those 12 bytes. A null array or one under 4 bytes gives an empty list.
    /// </summary>
    public List<BinaryBufferReader> ReadBlocks() {
        List<BinaryBufferReader> list = new List<BinaryBufferReader>();
        if (this.data == null || this.data.Length < 4) {
            return list;
        }

        if (this.ReadInt32() != this.data.Length) {
            throw new Exception(StringDecoder.DecodeString(312962499));
        }

        int count = this.ReadInt32();
        for (int i = 0; i < count; i++) {
            int blockLength = this.ReadInt32();
            int kind = this.ReadInt32();
            // The blockLength < 8 test runs first, so the subtraction never sees a short or
            // negative length. A payload that would run past the end throws instead of being
            // copied.
            if (blockLength < 8 || blockLength - 8 > this.data.Length - this.position) {
                throw new Exception(StringDecoder.DecodeString(312962499));
            }

            int size = blockLength - 8;
            // Each block gets its own copy of the payload rather than a view into data.
            byte[] array = new byte[size];
            Array.Copy(this.data, this.position, array, 0, size);
            this.position += size;
            BinaryBufferReader block = null;
            switch (kind) {
            case 2:
                block = new TriColorParameters(array);
                break;
            case 4:
                block = new ColorProfileReader(array);
                break;
            case 7:
                block = new PaletteReader(array);
                break;
            case 6:
                block = new CameraPointList(array);
                break;
            case 32:
                block = new PaletteSettings(array);
                break;
            case 14:
                block = new IndexSetting(array);
                break;
            case 16:
                block = new hsj(array);
                break;
            case 18:
                block = new HandleRecord(array);
                break;
            case 19:
                block = new mjj(array);
                break;
            case 20:
                block = new CountedRecord(array);
                break;
            case 22:
                block = new TripleIntRecord(array);
                break;
            case 23:
                block = new HeaderRecord(array);
                break;
            case 24:
                block = new cjq(array);
                break;
            case 25:
                block = new DoubleRecord(array);
                break;
            case 26:
                block = new IntPairRecord(array);
                break;
            case 38:
                // Kinds 38, 10 and 11 also receive the shared surfaceState.
                block = new bbz(array, this.surfaceState);
                break;
            case 10:
                block = new fdh(array, this.surfaceState);
                break;
            case 11:
                block = new ImageRecordReader(array, this.surfaceState);
                break;
            case 29:
                block = new DecodedBlockObject(array);
                break;
            case 30:
                block = new ByteArrayLoader(array);
                break;
            case 31:
                block = new TaggedByteBlock(array);
                break;
            case 27:
                block = new GradientFillData(array);
                break;
            case 28:
                block = new ByteArrayContainer(array);
                break;
            // These listed kinds and any unlisted kind all become EmptyDataObject, which still
            // receives the payload.
            case 3:
            case 5:
            case 8:
            case 9:
            case 12:
            case 13:
            case 15:
            case 17:
            case 21:
            case 33:
            case 34:
            case 35:
            case 36:
            case 37:
            default:
                block = new EmptyDataObject(array);
                break;
            }

            // Every block is reset before it is added, whatever its kind.
            block.ResetState();
            list.Add(block);
        }

        return list;
    }

    /// <summary>
    /// Reads four bytes at position and advances. It throws when fewer than four bytes remain,
    /// which also stops a block count larger than the data can hold.
    /// </summary>
    private int ReadInt32() {
        if (this.position < 0 || this.position > this.data.Length - 4) {
            throw new Exception(StringDecoder.DecodeString(312962499));
        }

        int result = BinaryConverter.ReadInt32FromBytes(this.data, this.position);
        this.position += 4;
        return result;
    }
}

[Tag]
internal sealed class DwfUnderlayObject : DgnUnderlayBase {
    public DwfUnderlayObject() {
        // Sets the entity type to DWFUNDERLAY at construction.
        this.SetMode(DxfEntityType.DWFUNDERLAY);
    }
}

internal sealed class OdObjectXmlHandler : OdStyledObjectLoader {
    /// <summary>
    /// Reads no attributes from node, so the object keeps what the loader already set.
    /// </summary>
    protected override void ApplyNodeAttributes(OdContentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject odObject, System.Xml.XmlNode node) {
    }
}

[JsonObject(MemberSerialization.OptIn)]
internal sealed class PhotoshopResourcesHolder {
    [JsonProperty]
    private TiffOptions options;

    public PhotoshopResourcesHolder(TiffOptions options) {
        if (options == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312881983));
        }

        this.options = options;
    }

    /// <summary>
    /// Collects the path resources from every PhotoshopResources tag in options.Tags, in tag order,
    /// into one list. When no tag matches, the list is empty.
    /// </summary>
    public List<PathResource> GetPhotoshopResources() {
        List<PathResource> list = new List<PathResource>();
        foreach (SelneNo.FileFormats.Tiff.TiffDataType item in GetPhotoshopTags()) {
            list.AddRange(TiffTagHelpers.ReadPathResources(item));
        }

        return list;
    }

    public void SetPhotoshopResources(List<PathResource> pathResources) {
        if (pathResources == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312881970));
        }

        // Works on a copy of the tags, and options.Tags then receives a new array built from that
        // copy. Any change made through awij therefore takes effect only through that assignment.
        List<SelneNo.FileFormats.Tiff.TiffDataType> list = new List<SelneNo.FileFormats.Tiff.TiffDataType>(options.Tags);
        TiffTagHelpers.WritePathResources(TiffTagHelpers.awij(list, SelneNo.FileFormats.Tiff.Enums.TiffTags.PhotoshopResources), pathResources);
        options.Tags = list.ToArray();
    }

    private IEnumerable<SelneNo.FileFormats.Tiff.TiffDataType> GetPhotoshopTags() {
        List<SelneNo.FileFormats.Tiff.TiffDataType> list = TiffTagHelpers.GetTagsById(options.Tags, SelneNo.FileFormats.Tiff.Enums.TiffTags.PhotoshopResources);
        return list;
    }
}

/// <summary>
/// Mutable struct: a setter changes only the copy it is called on, so setting a value on a copy
/// returned from a property or method leaves the stored value unchanged.
/// </summary>
internal struct FloatQuad2 {
    private float x;

    private float y;

    private float z;

    private float w;

    public FloatQuad2(float x, float y, float z, float w) {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static FloatQuad2 Zero() {
        return new FloatQuad2(0f, 0f, 0f, 0f);
    }

    public float GetX() {
        return this.x;
    }

    public void SetX(float value) {
        this.x = value;
    }

    public float GetY() {
        return this.y;
    }

    public void SetY(float value) {
        this.y = value;
    }

    public float GetZ() {
        return this.z;
    }

    public void SetZ(float value) {
        this.z = value;
    }

    public float GetW() {
        return this.w;
    }

    public void SetW(float value) {
        this.w = value;
    }
}

internal class PartialArgbLoader4 : SelneNo.DisposableObject, PixelProcessor3, System.IDisposable, SelneNo.IPartialArgb32PixelLoader, IPixelWriter {
    protected SelneNo.RasterCachedImage cachedImage;

    protected IImageLoader2 cacheKey;

    protected readonly int width;

    protected readonly int height;

    /// <summary>
    /// InitializeCache is virtual and runs inside this constructor, so an override executes before
    /// a derived constructor's own body.
    /// </summary>
    protected PartialArgbLoader4(SelneNo.RasterCachedImage image, int width, int height, SelneNo.IColorPalette palette) {
        cachedImage = image;
        this.height = height;
        this.width = width;
        InitializeCache(image, width, height, palette);
    }

    /// <summary>
    /// cacheKey is assigned nowhere in this class except to null on release, so it must come from
    /// InitializeCache or a subclass.
    /// </summary>
    public void SaveArgb32Pixels(SelneNo.Rectangle rectangle, int[] pixels) {
        cacheKey.SaveArgb32Pixels(rectangle, pixels);
    }

    /// <summary>
    /// start and end are ignored, and the whole rectangle is saved.
    /// </summary>
    public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end) {
        SaveArgb32Pixels(pixelsRectangle, pixels);
    }

    protected override void ReleaseManagedResources() {
        // Hands cacheKey and the loader's size back to the cached image, then drops both
        // references. Because cachedImage is then null, the null-conditional skips this call on a
        // second release.
        cachedImage?.__nf0771defe08937e987712e51(cacheKey, new System.Nullable<SelneNo.Size>(new SelneNo.Size(width, height)));
        cachedImage = null;
        cacheKey = null;
        base.ReleaseManagedResources();
    }

    protected virtual void InitializeCache(SelneNo.RasterCachedImage image, int width, int height, SelneNo.IColorPalette palette) {
        // Passes this instance, the image, its size and the palette as one argument array to a
        // routine obtained through Resources.
        Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxyk(Resources.OpenResource(), "n1umY1,CV,", new object[] { this, image, width, height, palette });
    }
}
