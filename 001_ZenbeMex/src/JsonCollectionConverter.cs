/*
 * Converts a JsonArray to and from JSON: writing delegates to the array itself, reading accepts
 * only an array start or a null token, and the schema describes an array.
 */
using System;

internal sealed class JsonCollectionConverter : ConverterBase<JsonArray>
{
	public override void WriteValue2(JsonWriter2 writer, JsonArray value, SerializationContext context)
	{
		// A null value is written as a null token through dmvf.
		if (value == null)
		{
			writer.dmvf();
			return;
		}

		value.WriteTo(writer, context);
	}

	public override JsonArray ReadValue2(ref ValueReader reader, Type objectType, SerializationContext context)
	{
		switch (reader.amzv())
		{
			case ValueKind.StartArray:
				return ReadList(ref reader, new DebugFlag?(context.awsv()));
			case ValueKind.Null:
				return null;
			// Any other token kind throws the error built from that kind.
			default:
				throw ErrorReporter3.epis(reader.amzv());
		}
	}

	public static JsonArray ReadList(ref ValueReader reader, DebugFlag? flag)
	{
		return new JsonArray(DataNode.dvak(ref reader), flag);
	}

	internal override JsonSchema GetContract(SchemaContext context)
	{
		JsonSchema schema = new JsonSchema();
		schema.ebiu(SchemaKind.Array);
		return schema;
	}
}
