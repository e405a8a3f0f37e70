/*
 * Defers parsing of a shape dictionary chunk. ParseBody only records where the body starts and
 * skips GetLength bytes; GetShapeDictionary reads the dictionary from that position on first use
 * and caches it.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ShapeDictionaryBlock : DjvuChunk
{
    [JsonProperty]
    private long dataLocation;
    [JsonProperty]
    private ShapeDictionary shapeDictionary;

    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.ShapeDictionaryKind;
    }

    public ShapeDictionary GetShapeDictionary()
    {
        if (shapeDictionary == null)
            shapeDictionary = LoadShapeDictionary();

        return shapeDictionary;
    }

    /// <summary>
    /// The comparison calls the getter, so setting a value first loads the stored dictionary if
    /// none is cached yet.
    /// </summary>
    private void SetShapeDictionary(ShapeDictionary value)
    {
        if (!ReferenceEquals(GetShapeDictionary(), value))
        {
            shapeDictionary = value;
        }
    }

    protected override void ParseBody(SerializableBinaryReader stream)
    {
        this.dataLocation = stream.CurrentPosition();
        stream.SeekTo(stream.CurrentPosition() + GetLength());
    }

    /// <summary>
    /// Any exception during the read yields null. Since the cache then stays null, each later
    /// GetShapeDictionary call retries the read.
    /// </summary>
    private ShapeDictionary LoadShapeDictionary()
    {
        ShapeDictionary shape = null;
        try
        {
            using (var reader = GetReader().ReadSegmentAt(this.dataLocation, GetLength()))
            {
                shape = new ShapeDictionary();
                shape.ReadFrom(reader);
            }
        }
        catch
        {
            shape = null;
        }
        return shape;
    }
}
