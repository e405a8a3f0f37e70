/*
 * Holds one 32-bit altitude value as a resource with identifier 1049. JSON serialization includes
 * only the Altitude property. The value is written as four big-endian bytes, and the resource
 * reports a minimal version of 6.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class AltitudeRecord : PsdResource
{
    private int altitude;

    [JsonConstructor]
    public AltitudeRecord()
    {
        this.SetId(1049);
    }

    public override int GetDataSize()
    {
        return 4;
    }

    public override int GetMinimalVersion()
    {
        return 6;
    }

    [JsonProperty]
    public int Altitude
    {
        get
        {
            return this.altitude;
        }

        set
        {
            this.altitude = value;
        }
    }

    protected override void WriteContent(StreamContainer stream)
    {
        // The four bytes written here match the fixed size that GetDataSize reports.
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.Altitude));
    }
}
