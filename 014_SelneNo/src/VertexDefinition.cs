/*
 * Describes a vertex-type DXF object holding ten handle fields and a position. The constructor
 * registers each of them under the same decoded name. CopyFrom takes all eleven from another
 * VertexDefinition after the base copy. WriteContent writes the base content, then one field built
 * from that name, then the registered properties, and then extended data.
 */
using SelneNo;

[TagAttribute]
internal sealed class VertexDefinition : CmxObject2
{
    public VertexDefinition()
    {
        this.SetMode(DxfEntityType.VERTEX);
        this.AddEntry(StringDecoder.DecodeString(312960973), this.arcHandle);
        this.AddEntry(StringDecoder.DecodeString(312960973), this.lineHandle);
        this.AddEntry(StringDecoder.DecodeString(312960973), this.circleHandle);
        this.AddEntry(StringDecoder.DecodeString(312960973), this.textHandle);
        this.AddEntry(StringDecoder.DecodeString(312960973), this.pointHandle);
        this.AddEntry(StringDecoder.DecodeString(312960973), this.polylineHandle);
        this.AddEntry(StringDecoder.DecodeString(312960973), this.splineHandle);
        this.AddEntry(StringDecoder.DecodeString(312960973), this.hatchHandle);
        this.AddEntry(StringDecoder.DecodeString(312960973), this.imageHandle);
        this.AddEntry(StringDecoder.DecodeString(312960973), this.solidHandle);
        // The position is registered after the handles, using the same name.
        this.position.SaveTo(StringDecoder.DecodeString(312960973), this);
    }

    internal override void CopyFrom(DxfObject src)
    {
        base.CopyFrom(src);

        // A source of any other DxfObject type keeps only what the base copy took.
        if (!(src is VertexDefinition container))
        {
            return;
        }

        this.position = container.position;
        this.circleHandle = container.circleHandle;
        this.pointHandle = container.pointHandle;
        this.lineHandle = container.lineHandle;
        this.textHandle = container.textHandle;
        this.polylineHandle = container.polylineHandle;
        this.splineHandle = container.splineHandle;
        this.hatchHandle = container.hatchHandle;
        this.imageHandle = container.imageHandle;
        this.arcHandle = container.arcHandle;
        this.solidHandle = container.solidHandle;
    }

    internal override void WriteContent(DocumentWriter exporter, StreamContainer writer)
    {
        // The base content goes first, so the vertex field follows it in the output.
        base.WriteContent(exporter, writer);

        var type = StringDecoder.DecodeString(312960973);
        exporter.WriteField(writer, StringDecoder.DecodeString(312479576), type, AutoCadVersion.Version1012, 3, 1);

        this.WriteProperties(exporter, writer, type);
        exporter.WriteXdata(writer, this.XdataContainer);
    }
}
