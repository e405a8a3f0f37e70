/// <summary>
/// Reads and writes single byte values in three variants: plain, typed and schema-driven formatted.
/// The formatted read looks at the kind of the current value and at flag value 1 of the schema to
/// choose between the plain and typed reader calls. The formatted write uses flag value 2 to choose
/// its writer call.
/// </summary>
internal sealed class ByteSerializer : SerializerBase<byte>
{
	public ByteSerializer()
	{
		this.acyi(true);
	}

	public override byte ReadValue5(ref Reader2 reader, System.Type type, SerializationContext context)
	{
		return reader.duzx();
	}

	public override void WriteValue(ValueWriter writer, byte value, SerializationContext context)
	{
		writer.enjo((int)value);
	}

	internal override byte ReadTypedValue(ref Reader2 reader, System.Type type, SerializationContext context)
	{
		return reader.duzy();
	}

	internal override void WriteTypedValue(ValueWriter writer, byte value, SerializationContext context, bool flag)
	{
		writer.enjn((int)value);
	}

	internal override byte ReadFormatted(ref Reader2 reader, SchemaContext schema, SerializationContext context)
	{
		// A string-kind value takes the typed read only when the schema has flag value 1 set.
		// Every other combination, including any non-string kind, uses the plain read.
		if (reader.duyf() == ValueKind2.String && ((int)schema & 1) != 0)
		{
			return reader.duzy();
		}
		return reader.duzx();
	}

	internal override void WriteFormatted(ValueWriter writer, byte value, SchemaContext schema)
	{
		// With flag value 2 set, the byte goes to the alternate writer call unchanged. Otherwise
		// it is widened to int, so 200 is written as 200.
		if (((int)schema & 2) != 0)
		{
			writer.enjp(value);
			return;
		}
		writer.enjo((int)value);
	}

	internal override ConfigNode GetDescriptor(SchemaContext schema)
	{
		return SerializerBase<byte>.BuildNode(SchemaType.Byte, schema, false);
	}
}
