/*
 * Holds an XMP packet as a binary record and turns it into bytes on demand, caching the array so
 * that the length query and the write use one serialization; setting a new packet drops the cache.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[ConfigurationAttribute(FormatKind.Binary)]
[LabelAttribute]
internal sealed class XmpDataBlock : BinaryRecord
{
    // Fields
    [SerializedAttribute]
    private SelneNo.Xmp.XmpPacketWrapper xmpPacket;
    private byte[] serializedData;

    // Methods
    [DefaultConstructorAttribute]
    public XmpDataBlock()
        : base()
    {
        this.SetFlags(1060);
        return;
    }

    public SelneNo.Xmp.XmpPacketWrapper GetXmpPacket()
    {
        return xmpPacket;
    }

    public void SetXmpPacket(SelneNo.Xmp.XmpPacketWrapper value)
    {
        xmpPacket = value;
        // Cleared so the next length query or write serializes the new packet.
        serializedData = null;
        return;
    }

    public override int GetDataLength()
    {
        return GetSerializedData().Length;
    }

    public override int GetFixedLength()
    {
        return 4;
    }

    private byte[] GetSerializedData()
    {
        byte[] data = this.serializedData;
        if (data == null)
        {
            if (this.xmpPacket != null)
            {
                data = this.xmpPacket.ToByteArray();
            }
        }

        // While no packet is set the cache stays null, and the next call checks again.
        this.serializedData = data;
        return data;
    }

    protected override void WriteData(SelneNo.StreamContainer stream)
    {
        byte[] data;
        if (this.GetXmpPacket() != null)
        {
            data = this.GetSerializedData();
            stream.Write(data);
        }

        return;
    }
}
