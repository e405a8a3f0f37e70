/*
 * Defines a vertex entity. The constructor sets the entity mode to VERTEX, registers each vertex
 * field under one decoded marker and registers the instance with the curve type object. CopyFrom
 * copies the vertex data from another instance after the base copy. WriteContent emits the base
 * content, then a marker field, then the registered properties under that marker, and finally the
 * extended data.
 */
#pragma warning disable
internal sealed class LorriVanntity : CmxObject2
{
    public LorriVanntity()
    {
        this.SetMode(DxfEntityType.VERTEX);
        // Every field is registered under the same marker string; position is copied in CopyFrom
        // but is not among these entries.
        this.AddEntry(StringDecoder.DecodeString(312960984), this.fourthIndex);
        this.AddEntry(StringDecoder.DecodeString(312960984), this.bulge);
        this.AddEntry(StringDecoder.DecodeString(312960984), this.startWidth);
        this.AddEntry(StringDecoder.DecodeString(312960984), this.flags);
        this.AddEntry(StringDecoder.DecodeString(312960984), this.endWidth);
        this.AddEntry(StringDecoder.DecodeString(312960984), this.tangentDirection);
        this.AddEntry(StringDecoder.DecodeString(312960984), this.firstIndex);
        this.AddEntry(StringDecoder.DecodeString(312960984), this.secondIndex);
        this.AddEntry(StringDecoder.DecodeString(312960984), this.thirdIndex);
        this.AddEntry(StringDecoder.DecodeString(312960984), this.vertexIdentifier);
        this.GetCurveType().Register(StringDecoder.DecodeString(312960984), (CmxObject2) this);
    }

    internal override void CopyFrom(DxfObject source)
    {
        LorriVanntity vertex;
        base.CopyFrom(source);
        // Vertex fields are copied only from another LorriVanntity. Any other source contributes
        // the base data alone.
        if (source is LorriVanntity && (vertex = (LorriVanntity) source) != null)
        {
            this.position = vertex.position;
            this.startWidth = vertex.startWidth;
            this.endWidth = vertex.endWidth;
            this.bulge = vertex.bulge;
            this.flags = vertex.flags;
            this.tangentDirection = vertex.tangentDirection;
            this.firstIndex = vertex.firstIndex;
            this.secondIndex = vertex.secondIndex;
            this.thirdIndex = vertex.thirdIndex;
            this.fourthIndex = vertex.fourthIndex;
            this.vertexIdentifier = vertex.vertexIdentifier;
        }
    }

    internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer stream)
    {
        base.WriteContent(writer, stream);
        // The marker used at registration is decoded once here and passed both to the field write
        // and to WriteProperties.
        string marker = StringDecoder.DecodeString(312960984);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), marker, AutoCadVersion.NONE, 3, 1);
        this.WriteProperties(writer, stream, marker);
        writer.WriteXdata(stream, this.XdataContainer);
    }
}
