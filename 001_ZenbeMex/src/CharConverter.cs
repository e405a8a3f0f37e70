/*
 * Converts a char to and from a one-character string. Serialize writes it as a string value and
 * Deserialize reads it through ReadValue. The schema is a String node whose value and extra are
 * both set to 1.
 */
using System;

internal sealed class CharConverter : SerializerBase<char>
{
    public override void Serialize(ValueWriter writer, char value, SerializationContext context)
    {
        writer.WriteString(value.ToString());
    }

    internal override char Deserialize(ref Reader2 reader, Type type, SerializationContext context)
    {
        return ReadValue(ref reader, type, context);
    }

    /// <summary>
    /// Nested values are written as property names. Serialize writes the same one-character string through
    /// WriteString.
    /// </summary>
    internal override void SerializeCore(ValueWriter writer, char value, SerializationContext context, bool isNested)
    {
        writer.WritePropertyName(value.ToString());
    }

    internal override ConfigNode GetSchema(SchemaContext context)
    {
        ConfigNode result = new ConfigNode();
        result.SetFlags(SchemaType.String);
        result.SetValue(1);
        result.SetExtra(1);
        return result;
    }
}
