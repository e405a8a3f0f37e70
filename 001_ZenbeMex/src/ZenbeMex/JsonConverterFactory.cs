/*
 * Converter for JsonNode values. It dispatches on the reader's current token to one of three
 * shared converters: primitive, object or array. Writing emits a null token for a null node and
 * otherwise lets the node write itself. The static ReadValue builds a node from a DataNode
 * according to its JsonValueKind. The shared converters and the default instance are created on
 * first request and then reused.
 */
using System;

namespace ZenbeMex
{
    internal sealed class JsonConverterFactory : ConverterBase<JsonNode>
    {
        /// <summary>
        /// Filled lazily by the accessors below; the public constructor still allows further
        /// instances besides this one.
        /// </summary>
        private static JsonConverterFactory instance;
        private static JsonCollectionConverter arrayConverter;
        private static NullableObjectConverter objectConverter;
        private static JsonPrimitiveConverter primitiveConverter;

        public JsonConverterFactory()
        {
        }

        public static JsonConverterFactory Instance()
        {
            return instance ?? (instance = new JsonConverterFactory());
        }

        public static JsonCollectionConverter ArrayConverter()
        {
            return arrayConverter ?? (arrayConverter = new JsonCollectionConverter());
        }

        public static NullableObjectConverter ObjectConverter()
        {
            return objectConverter ?? (objectConverter = new NullableObjectConverter());
        }

        public static JsonPrimitiveConverter PrimitiveConverter()
        {
            return primitiveConverter ?? (primitiveConverter = new JsonPrimitiveConverter());
        }

        public override void WriteValue2(JsonWriter2 writer, JsonNode value, SerializationContext
            options)
        {
            if (value == null)
            {
                writer.dmvf();
            }
            else
            {
                value.WriteTo(writer, options);
            }
        }

        public override JsonNode ReadValue2(ref ValueReader reader, System.Type
            objectType, SerializationContext options)
        {
            // Strings, numbers and booleans all go to the primitive converter; a null token yields
            // a null node, and any other token kind throws TextRangeException.
            switch (reader.amzv())
            {
                case ValueKind.String:
                case ValueKind.Number:
                case ValueKind.True:
                case ValueKind.False:
                    return PrimitiveConverter().ReadValue2(ref reader, objectType, options);
                case ValueKind.StartObject:
                    return ObjectConverter().ReadValue2(ref reader, objectType, options);
                case ValueKind.StartArray:
                    return ArrayConverter().ReadValue2(ref reader, objectType, options);
                case ValueKind.Null:
                    return null;
                default:
                    throw new TextRangeException();
            }
        }

        public static JsonNode ReadValue(DataNode o, DebugFlag? options)
        {
            var type = o.dval();
            JsonNode result;
            switch (type)
            {
                case JsonValueKind.Object:
                    result = new JsonObjectNode(o, options);
                    break;

                case JsonValueKind.Array:
                    result = new JsonArray(o, options);
                    break;

                default:
                    // Object and array kinds get container nodes, Null gives null rather than a
                    // node, and every other kind becomes a scalar node.
                    result = type == JsonValueKind.Null
                        ? null
                        : new JsonScalarNode(o, options);
                    break;
            }

            return result;
        }

        internal override JsonSchema GetContract(SchemaContext root)
        {
            // Returns JsonSchema.ebiq() whatever root context is passed.
            return JsonSchema.ebiq();
        }
    }
}
