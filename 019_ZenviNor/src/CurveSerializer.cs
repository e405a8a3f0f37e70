/// <summary>
/// Writes and reads a TransformRecord as a presence flag, then start and end through the registered
/// GraphicGroup serializer, then pivot and direction as 32-bit integers, then scale and offset as
/// floats. Read must consume the fields in exactly this order. It passes the direction value into
/// the constructor as an ItemKind together with scale, and sets pivot and offset afterwards. A null
/// value is stored as the flag false alone.
/// </summary>
internal sealed class CurveSerializer : IBinarySerializer
{
    public void Write(object value, System.IO.BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }
        TransformRecord record = (TransformRecord)value;
        IBinarySerializer serializer = SerializerRegistry3.GetConverter(typeof(GraphicGroup));
        serializer.Write(record.GetStart(), writer);
        serializer.Write(record.GetEnd(), writer);
        writer.Write((int)record.GetPivot());
        writer.Write((int)record.GetDirection());
        writer.Write(record.GetScale());
        writer.Write(record.GetOffset());
    }

    public object Read(System.IO.BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }
        IBinarySerializer serializer = SerializerRegistry3.GetConverter(typeof(GraphicGroup));
        GraphicGroup start = (GraphicGroup)serializer.Read(reader);
        GraphicGroup end = (GraphicGroup)serializer.Read(reader);
        Anchor pivot = (Anchor)reader.ReadInt32();
        ItemKind kind = (ItemKind)reader.ReadInt32();
        float scale = reader.ReadSingle();
        float offset = reader.ReadSingle();
        TransformRecord record = new TransformRecord(start, end, kind, scale);
        record.SetPivot(pivot);
        record.SetOffset(offset);
        return record;
    }
}
