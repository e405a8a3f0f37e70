/*
 * Converts JSON object nodes. ReadValue2 accepts a start-object token, parsed into a DataNode and
 * wrapped with the context's debug flag, or a null token, which yields null. WriteValue2 writes
 * null for a null node and otherwise lets the node write itself. For reading member by member,
 * GetTypeInfo installs a creation delegate bound to a ClosureState holding the context. ReadMember
 * then reads each value as a JsonNode and stores it under its property name.
 */
using System;

internal sealed partial class NullableObjectConverter : ConverterBase<JsonObjectNode>
{
    public NullableObjectConverter()
    {
    }

    internal override void GetTypeInfo(DelegateFactories factories, SerializationContext context)
    {
        ClosureState state = new ClosureState();
        state.Writer = context;
        factories.CreateObject = new Func<object>(state.Create);
    }

    internal override void ReadMember(object target, string propertyName, ref ValueReader reader, SerializationContext context, [CollectionBuilder] ref WriterState state)
    {
        JsonNode value;
        bool success;
        JsonConverterFactory.Instance().ReadInternal(ref reader, typeof(JsonNode), context, ref state, out value, out success);
        // The target must be a JsonObjectNode, or the cast throws.
        JsonObjectNode node = (JsonObjectNode)target;
        node[propertyName] = value;
    }

    public override void WriteValue2(JsonWriter2 writer, JsonObjectNode value, SerializationContext context)
    {
        if (value == null)
        {
            writer.WriteNull();
            return;
        }
        value.WriteTo(writer, context);
    }

    public override JsonObjectNode ReadValue2(ref ValueReader reader, Type typeToConvert, SerializationContext context)
    {
        switch (reader.GetTokenKind())
        {
            case ValueKind.StartObject:
                return ReadObject(ref reader, context.GetDebugFlag());
            case ValueKind.Null:
                return null;
            default:
                // Any other token kind, such as an array or a number, is reported as an unexpected
                // token.
                throw ErrorReporter3.UnexpectedToken(reader.GetTokenKind());
        }
    }

    public static JsonObjectNode ReadObject(ref ValueReader reader, DebugFlag? options)
    {
        return new JsonObjectNode(DataNode.Parse(ref reader), options);
    }

    internal override JsonSchema GetContract(SchemaContext context)
    {
        JsonSchema schema = new JsonSchema();
        schema.SetType(SchemaKind.Object);
        return schema;
    }

    private sealed partial class ClosureState
    {
        public SerializationContext Writer;

        public ClosureState()
        {
        }
    }
}
