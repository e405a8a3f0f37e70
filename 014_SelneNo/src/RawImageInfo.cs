/*
 * Plain holder for raw-image parsing values, exposed through matching Get and Set pairs that read
 * or assign one field each with no checks or conversion. The class is built for Newtonsoft.Json,
 * so serialising it writes every attributed private field and deserialising fills them back.
 */
using Newtonsoft.Json;

/// <summary>
/// OptIn means only members marked JsonProperty are written. Because every field here is private, a
/// new field without the attribute would silently drop out of the JSON.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RawImageInfo
{
    /// <summary>
    /// Every scalar field starts at zero until a setter or deserialisation assigns it.
    /// </summary>
    [JsonProperty]
    private short order;
    [JsonProperty]
    private uint kodakCbpp;
    [JsonProperty]
    private long stripOffset;
    [JsonProperty]
    private long dataOffset;
    [JsonProperty]
    private long metaOffset;
    [JsonProperty]
    private uint dataSize;
    [JsonProperty]
    private uint metaLength;
    [JsonProperty]
    private uint thumbMisc;
    [JsonProperty]
    private uint fujiLayout;
    [JsonProperty]
    private uint tiffSamples;
    [JsonProperty]
    private uint tiffBps;
    [JsonProperty]
    private uint tiffCompress;
    [JsonProperty]
    private uint zeroAfterFf;
    [JsonProperty]
    private uint tileWidth;
    [JsonProperty]
    private uint tileLength;
    [JsonProperty]
    private uint loadFlags;
    [JsonProperty]
    private uint dataError;
    [JsonProperty]
    private int hasselbladParserFlag;
    /// <summary>
    /// Both arrays start with fixed lengths, 4 and 3, so an object created without these JSON keys
    /// still has arrays of those sizes.
    /// </summary>
    [JsonProperty]
    private ushort[] srawMul = new ushort[4];
    [JsonProperty]
    private ushort[] cr2Slice = new ushort[3];

    /// <summary>
    /// Newtonsoft calls this parameterless constructor. The field initialisers run first, and then
    /// the attributed fields are set from the JSON.
    /// </summary>
    [JsonConstructor]
    public RawImageInfo()
    {
    }

    public short GetOrder() => this.order;

    public void SetOrder(short value) => this.order = value;

    public ushort[] GetSrawMul() => this.srawMul;

    /// <summary>
    /// The setter stores the caller's array reference and the getter hands out the same one, so
    /// writes through either side change this object's state.
    /// </summary>
    public void SetSrawMul(ushort[] value) => this.srawMul = value;

    public ushort[] GetCr2Slice() => this.cr2Slice;

    /// <summary>
    /// Same shared-reference behaviour as SetSrawMul; no length is enforced.
    /// </summary>
    public void SetCr2Slice(ushort[] value) => this.cr2Slice = value;

    public uint GetKodakCbpp() => this.kodakCbpp;

    public void SetKodakCbpp(uint value) => this.kodakCbpp = value;

    public long GetStripOffset() => this.stripOffset;

    public void SetStripOffset(long value) => this.stripOffset = value;

    public long GetDataOffset() => this.dataOffset;

    public void SetDataOffset(long value) => this.dataOffset = value;

    public long GetMetaOffset() => this.metaOffset;

    public void SetMetaOffset(long value) => this.metaOffset = value;

    public uint GetDataSize() => this.dataSize;

    public void SetDataSize(uint value) => this.dataSize = value;

    public uint GetMetaLength() => this.metaLength;

    public void SetMetaLength(uint value) => this.metaLength = value;

    public uint GetThumbMisc() => this.thumbMisc;

    public void SetThumbMisc(uint value) => this.thumbMisc = value;

    public uint GetFujiLayout() => this.fujiLayout;

    public void SetFujiLayout(uint value) => this.fujiLayout = value;

    public uint GetTiffSamples() => this.tiffSamples;

    public void SetTiffSamples(uint value) => this.tiffSamples = value;

    public uint GetTiffBps() => this.tiffBps;

    public void SetTiffBps(uint value) => this.tiffBps = value;

    public uint GetTiffCompress() => this.tiffCompress;

    public void SetTiffCompress(uint value) => this.tiffCompress = value;

    public uint GetZeroAfterFf() => this.zeroAfterFf;

    public void SetZeroAfterFf(uint value) => this.zeroAfterFf = value;

    public uint GetTileWidth() => this.tileWidth;

    public void SetTileWidth(uint value) => this.tileWidth = value;

    public uint GetTileLength() => this.tileLength;

    public void SetTileLength(uint value) => this.tileLength = value;

    public uint GetLoadFlags() => this.loadFlags;

    public void SetLoadFlags(uint value) => this.loadFlags = value;

    public uint GetDataError() => this.dataError;

    public void SetDataError(uint value) => this.dataError = value;

    public int GetHasselbladParserFlag() => this.hasselbladParserFlag;

    /// <summary>
    /// Unlike the other flags, this one is a signed int.
    /// </summary>
    public void SetHasselbladParserFlag(int value) => this.hasselbladParserFlag = value;
}
