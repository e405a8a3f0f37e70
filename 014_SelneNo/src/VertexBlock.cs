/*
 * Defines the vertex entity. The constructor sets the VERTEX type, adds ten fields under one
 * decoded name and registers the instance with the curve type. CopyFrom copies field values from
 * another VertexBlock, and WriteContent writes the base content, then the entity's own field and
 * properties, then extended data.
 */
using SelneNo;

/// <summary>
/// A vertex entity.
/// </summary>
[Tag]
internal sealed class VertexBlock : CmxObject2
{
    public VertexBlock()
    {
        SetMode(DxfEntityType.VERTEX);
        // All ten entries share one decoded name, which is also used for registration and writing.
        AddEntry(StringDecoder.DecodeString(312960941), vertexIndex4);
        AddEntry(StringDecoder.DecodeString(312960941), bulge);
        AddEntry(StringDecoder.DecodeString(312960941), startWidth);
        AddEntry(StringDecoder.DecodeString(312960941), flags);
        AddEntry(StringDecoder.DecodeString(312960941), endWidth);
        AddEntry(StringDecoder.DecodeString(312960941), tangentDirection);
        AddEntry(StringDecoder.DecodeString(312960941), vertexIndex1);
        AddEntry(StringDecoder.DecodeString(312960941), vertexIndex2);
        AddEntry(StringDecoder.DecodeString(312960941), vertexIndex3);
        AddEntry(StringDecoder.DecodeString(312960941), vertexId);
        GetCurveType().Register(StringDecoder.DecodeString(312960941), this);
    }

    internal override void CopyFrom(DxfObject source)
    {
        // The base copy runs for any source; a source that is not a VertexBlock leaves the vertex
        // fields unchanged.
        base.CopyFrom(source);
        VertexBlock descriptor = source as VertexBlock;
        if (descriptor == null)
        {
            return;
        }

        // position is copied as well, though it is not among the fields added in the constructor.
        position = descriptor.position;
        startWidth = descriptor.startWidth;
        endWidth = descriptor.endWidth;
        bulge = descriptor.bulge;
        flags = descriptor.flags;
        tangentDirection = descriptor.tangentDirection;
        vertexIndex1 = descriptor.vertexIndex1;
        vertexIndex2 = descriptor.vertexIndex2;
        vertexIndex3 = descriptor.vertexIndex3;
        vertexIndex4 = descriptor.vertexIndex4;
        vertexId = descriptor.vertexId;
    }

    internal override void WriteContent(DocumentWriter writer, StreamContainer container)
    {
        base.WriteContent(writer, container);
        string name = StringDecoder.DecodeString(312960941);
        // Written after the base content and before the properties and xdata, under the name the
        // constructor registered.
        writer.WriteField(container, StringDecoder.DecodeString(312479576), name, AutoCadVersion.NONE, 3, 1);
        WriteProperties(writer, container, name);
        writer.WriteXdata(container, XdataContainer);
    }
}
