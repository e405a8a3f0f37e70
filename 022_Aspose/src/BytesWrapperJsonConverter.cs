/*
 * Serializes a TwelveByteBuffer as its key bytes and reads it back from a bytes token. A
 * BsonWriter gets the bytes as a BSON binary value, and any other writer gets them through
 * WriteValue.
 */
using System;
using System.Globalization;

internal sealed class BytesWrapperJsonConverter : JsonConverterBase
{
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		TwelveByteBuffer bsonBinary = (TwelveByteBuffer)value;
		BsonWriter bsonWriter = writer as BsonWriter;
		if (bsonWriter != null)
		{
			bsonWriter.WriteBinary(bsonBinary.GetKeyBytes());
			return;
		}
		writer.WriteValue(bsonBinary.GetKeyBytes());
	}

	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		// Any token other than Bytes raises a serialization error that names the token type, so
		// string and null tokens are rejected.
		if (reader.GetTokenType() != Newtonsoft.Json.JsonToken.Bytes)
		{
			throw new Newtonsoft.Json.JsonSerializationException(KeyComparisons.FormatWith(StringTable.DecodeString(2109239574), CultureInfo.InvariantCulture, reader.GetTokenType()));
		}
		return new TwelveByteBuffer((byte[])reader.GetValue());
	}

	public override bool CanConvert(Type objectType)
	{
		return objectType == typeof(TwelveByteBuffer);
	}

	public BytesWrapperJsonConverter()
	{
	}
}
