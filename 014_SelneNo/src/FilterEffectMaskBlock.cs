using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Resource block holding the filter effect masks.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class FilterEffectMaskBlock : ResourceBase
{
    /// <summary>
    /// The key of the block
    /// </summary>
    [JsonProperty]
    private int currentKey;

    /// <summary>
    /// The version
    /// </summary>
    private int version;

    /// <summary>
    /// The filter effect masks
    /// </summary>
    private PsdLayerRecord[] filterEffectMasks;

    /// <summary>
    /// Initializes a new instance of the <see cref="FilterEffectMaskBlock"/> class.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="version">The version.</param>
    /// <param name="filterEffectMasks">The filter effect masks.</param>
    public FilterEffectMaskBlock(int key, int version, PsdLayerRecord[] filterEffectMasks)
    {
        currentKey = key;
        Version = version;
        FilterEffectMasks = filterEffectMasks;
    }

    /// <summary>
    /// Gets the signature of the block.
    /// </summary>
    public override int GetFirstCode()
    {
        // Fixed signature value for this block type.
        return 943868237;
    }

    /// <summary>
    /// Gets the key of the block.
    /// </summary>
    public override int GetSecondCode()
    {
        return currentKey;
    }

    /// <summary>
    /// Gets the alignment of the block.
    /// </summary>
    public override int GetFourthCode()
    {
        // Alignment of 4, in line with the per-mask padding in the body.
        return 4;
    }

    /// <summary>
    /// Gets the version.
    /// </summary>
    [JsonProperty]
    public int Version
    {
        get
        {
            return version;
        }

        private set
        {
            version = value;
        }
    }

    /// <summary>
    /// Gets the filter effect masks.
    /// </summary>
    [JsonProperty]
    public PsdLayerRecord[] FilterEffectMasks
    {
        get
        {
            return filterEffectMasks;
        }

        private set
        {
            filterEffectMasks = value;
        }
    }

    /// <summary>
    /// Gets the length of the block body.
    /// </summary>
    public override int GetThirdCode()
    {
        // Body is a 4-byte version plus, per mask, an 8-byte length, the data and padding to a
        // multiple of 4; e.g. one 10-byte mask gives 4 + 8 + 10 + 2 = 24.
        int size = 0;
        size += 4;
        // An empty array gives a size of 4.
        foreach (var mask in FilterEffectMasks)
        {
            // Must match what WriteBody emits, or the declared length will not match the bytes
            // written.
            size += 8 + mask.Length;
            int padding = mask.Length % 4;
            padding = padding != 0 ? 4 - padding : 0;
            size += padding;
        }

        return size;
    }

    /// <summary>
    /// Writes the block to the stream.
    /// </summary>
    /// <param name="stream">The stream container.</param>
    /// <param name="length">The length.</param>
    public override void WriteBody(StreamContainer stream, int length)
    {
        WriteDefaultHeader(stream);
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(Version));
        foreach (var mask in FilterEffectMasks)
        {
            // The length is written as 64-bit big-endian, the 8 counted in GetThirdCode.
            stream.Write(ByteOrderConverter.Int64ToBigEndianBytes(mask.Length));
            mask.Save(stream);
            int padding = mask.Length % 4;
            padding = padding != 0 ? 4 - padding : 0;
            // The new array is zero-filled, so padding is zero bytes; no padding writes an empty
            // array.
            stream.Write(new byte[padding]);
        }
    }
}
