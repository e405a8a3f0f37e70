/*
 * An abstract resource that holds a raw byte array. The array is serialized to JSON only through
 * the opted-in Data property, and it is written to a stream after the default header.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal abstract class BinaryPayload : ResourceBase {
    [JsonProperty]
    protected byte[] Data
    {
        get { return data; }
        set { data = value; }
    }

    private byte[] data;

    public override int GetFirstCode() {
        return 943868237;
    }

    public override void WriteBody(StreamContainer writer, int options) {
        WriteDefaultHeader(writer);
        writer.Write(Data);
    }
}
