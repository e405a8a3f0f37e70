/*
 * Writes a vertex entity: its flags and 3D location as extra data. When the vertex has a soft
 * owner, it also queues a handle reference to that owner ahead of the base class's references.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.CadObjects;

internal class CadVertexRecord : EntityHandlerBase
{
    protected CadVertexBase vertex;


    public CadVertexRecord(BitWriter5 writer, CadVertexBase vertexBase, DimensionData document) : base(writer, vertexBase, vertexBase.GetObjectType(),
        document)
    {
        vertex = vertexBase;
    }


    protected override bool HasExtraData()
    {
        var flags = vertex.Flags;
        // Null flags are written as 0, and the cast keeps only the low byte of the flag value.
        var flagByte = (byte)flags.GetValueOrDefault();
        WriteByte(flagByte);
        WritePoint3D(vertex.LocationPoint);
        return true;
    }


    public override void CollectReferences(ItemCollection12 items)
    {
        if (!global::System.String.IsNullOrEmpty(vertex.SoftOwner))
        {
            // SoftOwner holds the handle as hexadecimal text, so "1A" becomes 26. Convert.ToInt32
            // with base 16 throws FormatException for text that is not hex.
            var handle = global::System.Convert.ToInt32(vertex.SoftOwner, 16);
            HandleEntry entry = new HandleEntry();
            {
                entry.SetCode(4);
                entry.SetIndex(CountSignificantBytes(handle));
                entry.SetHandle(handle);
            };
            handleReferences.Add(entry);
        }
        base.CollectReferences(items);
    }


    public override void WriteString(string text)
    {
        WriteStringField(text);
    }
}
