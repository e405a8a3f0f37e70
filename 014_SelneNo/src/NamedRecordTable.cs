/*
 * Image resource 1054 holding parallel integer and string arrays, serialized to JSON through its
 * four opted-in properties and written as big-endian binary. Count drives both the size and the
 * output, so each array needs at least Count entries.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class NamedRecordTable : PsdResource {
    private int count;
    private int[] longs;
    private int[] ids;
    private string[] texts;

    [JsonConstructor]
    public NamedRecordTable() {
        SetId(1054);
    }

    [JsonProperty]
    public int Count { get { return count; } set { count = value; } }

    [JsonProperty]
    public int[] Longs { get { return longs; } set { longs = value; } }

    [JsonProperty]
    public int[] Ids { get { return ids; } set { ids = value; } }

    [JsonProperty]
    public string[] Texts { get { return texts; } set { texts = value; } }

    public override int GetDataSize() {
        // Four bytes for the count, then for each entry two 4-byte integers plus the string's
        // encoded size; two entries give 4 + 16 + both string sizes.
        int size = 4;
        for (int i = 0; i < Count; i++) {
            size += 8 + PsdIoHelpers.GetUnicodeStringSize(Texts[i]);
        }

        return size;
    }

    public override int GetMinimalVersion() { return 6; }

    protected override void WriteContent(StreamContainer stream) {
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(Count));
        for (int i = 0; i < Count; i++) {
            stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(Longs[i]));
            stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(Ids[i]));
            PsdIoHelpers.WriteSwappedUnicodeString(stream, Texts[i]);
        }
    }
}
