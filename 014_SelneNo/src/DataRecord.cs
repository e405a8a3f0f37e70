/*
 * Remembers where a chunk body begins and seeks past it unread; only that start position is
 * serialized to JSON.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class DataRecord : DjvuChunk
{
    [JsonProperty]
    private long dataLocation;

    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.Unknown;
    }

    protected override void ParseBody(SerializableBinaryReader reader)
    {
        this.dataLocation = reader.CurrentPosition();
        reader.SeekTo(reader.CurrentPosition() + this.GetLength());
    }
}
