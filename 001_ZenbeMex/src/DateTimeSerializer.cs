/// <summary>
/// Serializes DateTime values by delegating to the reader and writer. ReadValue3 and WriteValue use
/// dvav and enjk, the raw variants use dvaw and enje, and CreateSchema returns a node with schema
/// flag 16 and a looked-up keyword.
/// </summary>
internal sealed class DateTimeSerializer : SerializerBase<System.DateTime>
{
	public override System.DateTime ReadValue3(ref Reader2 reader, System.Type type, SerializationContext context)
	{
		return reader.dvav();
	}

	public override void WriteValue(ValueWriter writer, System.DateTime value, SerializationContext context)
	{
		writer.enjk(value);
	}

	internal override System.DateTime ReadRaw(ref Reader2 reader, System.Type type, SerializationContext context)
	{
		return reader.dvaw();
	}

	internal override void WriteRaw(ValueWriter writer, System.DateTime value, SerializationContext context, bool flag)
	{
		writer.enje(value);
	}

	internal override ConfigNode CreateSchema(SchemaContext context)
	{
		ConfigNode node = new ConfigNode();
		node.SetFlags((SchemaType)16);
		node.SetKeyword(StringTable2.Lookup(-2077880003));
		return node;
	}
}
