/*
 * Resource block with id 1060 that holds an XMP packet wrapper and writes its serialized bytes.
 * The bytes are cached so that the size query and the write reuse one serialization. Only the
 * wrapper field takes part in JSON serialization.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class XmpPacketBlock : PsdResource
{
    [JsonProperty]
    private SelneNo.Xmp.XmpPacketWrapper xmpData;

    /// <summary>
    /// Cache of the serialized wrapper: SetXmpPacket clears it and GetSerializedBytes fills it on
    /// first use.
    /// </summary>
    private byte[] serializedData;

    /// <summary>
    /// Initializes a new instance of the <see cref="XmpPacketBlock" /> class.
    /// </summary>
    [JsonConstructor]
    public XmpPacketBlock()
    {
        this.SetId(1060);
    }

    public SelneNo.Xmp.XmpPacketWrapper GetXmpPacket()
    {
        return this.xmpData;
    }

    public void SetXmpPacket(SelneNo.Xmp.XmpPacketWrapper root)
    {
        this.xmpData = root;
        this.serializedData = null;
    }

    public override int GetDataSize()
    {
        // Zero when there is no packet, because serialization then yields null.
        return this.GetSerializedBytes()?.Length ?? 0;
    }

    public override int GetHeaderSize()
    {
        return 4;
    }

    private byte[] GetSerializedBytes()
    {
        // Once cached, the bytes are reused, so later changes made inside the wrapper are not seen
        // until SetXmpPacket is called again.
        var serializedBytes = this.serializedData ?? this.xmpData?.SerializeWrapper();
        this.serializedData = serializedBytes;
        return serializedBytes;
    }

    protected override void WriteContent(SelneNo.StreamContainer streamContainer)
    {
        // With no packet nothing is written, which matches the zero data size.
        if (this.GetXmpPacket() != null)
        {
            byte[] buffer = this.GetSerializedBytes();
            streamContainer.Write(buffer);
        }
    }
}
