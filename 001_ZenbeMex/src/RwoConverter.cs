/*
 * A JSON converter for DataNode that leaves reading and writing to DataNode itself.
 */
using System;

/// <summary>
/// Converts data nodes to and from JSON.
/// </summary>
internal sealed class RwoConverter : ConverterBase<DataNode>
{
    public RwoConverter()
    {
    }

    public override DataNode ReadValue2(ref ValueReader reader, Type type, SerializationContext context)
    {
        return DataNode.Read(ref reader);
    }

    public override void WriteValue2(JsonWriter2 writer, DataNode value, SerializationContext context)
    {
        value.Write(writer);
    }

    internal override JsonSchema GetContract(SchemaContext context)
    {
        // The contract it reports is a schema that accepts any JSON value.
        return JsonSchema.CreateAny();
    }
}
