/// <summary>
/// Serializer for ushort that calls acyi(true) at construction. Plain reads and writes use dvah and
/// enjm, and the internal pair uses dvai and enjn. Schema-aware reading uses dvai only on a String
/// token with schema flag 1, and dvah otherwise. Schema-aware writing uses enjp with flag 2, and
/// enjm otherwise. Its schema node has type Integer.
/// </summary>
internal sealed class UShortSerializer : SerializerBase<ushort>
{
    public UShortSerializer()
      : base()
    {
        this.acyi(true);
    }

    public override ushort zvi(ref Reader2 reader, System.Type type, SerializationContext context) => reader.dvah();

    public override void zvh(ValueWriter writer, ushort value, SerializationContext context) => writer.enjm((long)value);

    internal override ushort adpr(ref Reader2 reader, System.Type type, SerializationContext context) => reader.dvai();

    internal override void adps(ValueWriter writer, ushort value, SerializationContext context, bool isKey) => writer.enjn((int)value);

    internal override ushort adpt(ref Reader2 reader, SchemaContext schema, SerializationContext context) => reader.duyf() == ValueKind2.String && (1 & (int)schema) != 0 ? reader.dvai() : reader.dvah();

    internal override void adpu(ValueWriter writer, ushort value, SchemaContext schema)
    {
        if ((2 & (int)schema) != 0)
            writer.enjp((long)value);
        else
            writer.enjm((long)value);
    }

    internal override ConfigNode acya(SchemaContext schema) => SerializerBase<ushort>.BuildNode(SchemaType.Integer, schema, false);
}
