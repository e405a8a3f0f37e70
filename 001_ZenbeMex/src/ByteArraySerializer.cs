/*
 * Converts byte arrays to and from serialized values, mapping a null token to a null array on read
 * and a null array to a null token on write. Its schema contract reports a string kind.
 */
using System;

/// <summary>
/// Provides serialization of System.Byte[].
/// </summary>
internal sealed class ByteArraySerializer : ConverterBase<byte[]>
{
    public ByteArraySerializer()
    {
    }

    public override byte[] ReadValue2(ref ValueReader reader, Type typeHint, SerializationContext options)
    {
        // The null token is tested first, so ReadBytes is reached only for a non-null value.
        if (reader.TokenType() == ValueKind.Null)
        {
            return null;
        }

        return reader.ReadBytes();
    }

    public override void WriteValue2(JsonWriter2 writer, byte[] value, SerializationContext options)
    {
        if (value == null)
        {
            writer.WriteNull();
        }
        else
        {
            writer.WriteBytes(value);
        }
    }

    /// <summary>
    /// A new schema object is built on every call, with its kind set to string.
    /// </summary>
    internal override JsonSchema GetContract(SchemaContext factory)
    {
        JsonSchema result;
        result = new JsonSchema();
        result.SetKind(SchemaKind.String);
        return result;
    }
}
