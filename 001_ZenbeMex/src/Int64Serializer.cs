/// <summary>
/// Reads and writes long values either as plain Int64 or as Int64 text. Item reads always parse
/// text, and attribute reads and writes choose the form by schema bits.
/// </summary>
internal sealed class Int64Serializer : SerializerBase<long>
{
  public Int64Serializer() => this.SetFlag(true);

  public override long ReadValue7(ref Reader2 reader, System.Type type, SerializationContext context) => reader.ReadInt64();

  public override void WriteValue(ValueWriter writer, long value, SerializationContext context) => writer.WriteInt64(value);

  internal override long ReadItem(ref Reader2 reader, System.Type type, SerializationContext context) => reader.ReadInt64AsString();

  internal override void WriteItem(ValueWriter writer, long value, SerializationContext context, bool flag) => writer.WriteInt64Item(value);

  internal override long ReadAttribute(ref Reader2 reader, SchemaContext schema, SerializationContext context)
  {
    // Bit 1 of schema lets a string token be parsed as text: schema 1 with a string reads the text
    // form, while schema 0 reads a plain Int64.
    return reader.GetValueKind() == ValueKind2.String && (1 & (int) schema) != 0 ? reader.ReadInt64AsString() : reader.ReadInt64();
  }

  internal override void WriteAttribute(ValueWriter writer, long value, SchemaContext schema)
  {
    // Bit 2 selects text output, so schema 3 writes a string and schema 1 writes a plain Int64.
    if ((2 & (int) schema) != 0)
      writer.WriteInt64AsString(value);
    else
      writer.WriteInt64(value);
  }

  internal override ConfigNode GetSchema(SchemaContext schema) => SerializerBase<long>.BuildNode(SchemaType.Int64, schema, false);
}
