/*
 * Builds a tree of SchemaDefinition objects from a JSON schema document. ReadRootNode loads the
 * token tree, and BuildSchema turns each object node into a schema. Each schema is pushed as the
 * current target, its keys are dispatched by ProcessSchemaProperties, and the Process helpers
 * recurse into BuildSchema for nested schemas. Non-reference schemas are registered by a location
 * string derived from the token path, so a node reached twice yields the same instance. After the
 * tree is built, references are resolved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;

internal sealed partial class JsonSchemaReader
{
    /// <summary>
    /// Every schema pushed by Push, kept in push order.
    /// </summary>
    private readonly IList<SchemaDefinition> _stack;
    /// <summary>
    /// Its item collection receives every schema registered by Push, in the same order as the
    /// stack.
    /// </summary>
    private readonly ElementCollectionHolder _resolver;
    /// <summary>
    /// Maps a location string to its schema, so BuildSchema can return an existing instance instead
    /// of building a duplicate.
    /// </summary>
    private readonly IDictionary<string, SchemaDefinition> _documentSchemas;
    /// <summary>
    /// Schema that ProcessSchemaProperties and the Process helpers write into; Push replaces it.
    /// </summary>
    private SchemaDefinition _currentSchema;

    public JsonSchemaReader(ElementCollectionHolder resolver)
    {
        _stack = new List<SchemaDefinition>();
        _documentSchemas = new Dictionary<string, SchemaDefinition>();
        _resolver = resolver;
    }

    /// <summary>
    /// The four steps keep the current schema, the stack, the resolver items and the location map
    /// in step. Dictionary.Add throws on a location already present, which is why BuildSchema
    /// checks the map before pushing.
    /// </summary>
    private void Push(SchemaDefinition value)
    {
        _currentSchema = value;
        _stack.Add(value);
        _resolver.GetItems().Add(value);
        _documentSchemas.Add(value.GetLocation(), value);
    }

    private SchemaDefinition GetCurrentSchema()
    {
        return _currentSchema;
    }

    internal SchemaDefinition ReadRootNode(JsonReader reader)
    {
        // The root schema object is kept for later use; the `as` cast leaves it null when the root
        // token is not an object, and BuildSchema then throws for that token.
        EnumerationItem schemaToken = EnumerationItem.Load(reader);
        _rootSchema = schemaToken as JsonObjectNode;
        SchemaDefinition schema = BuildSchema(schemaToken);
        // References are resolved only after the whole tree is built, so deferred reference
        // schemas can point at any registered schema.
        ResolveReferences(schema);
        return schema;
    }

    private string UnescapeReference(string reference)
    {
        // Unescapes URI percent-encoding first, then applies two literal string replacements in a
        // fixed order; the second replacement runs on the output of the first.
        string unescaped = KeyComparisons.Replace(Uri.UnescapeDataString(reference), StringTable.DecodeString(2109225370), StringTable.DecodeString(2109493067));
        return KeyComparisons.Replace(unescaped, StringTable.DecodeString(2109225347), StringTable.DecodeString(2109225352));
    }

    private SchemaDefinition BuildSchema(EnumerationItem token)
    {
        JsonObjectNode schemaObject = token as JsonObjectNode;
        if (schemaObject == null)
        {
            // Every schema must be a JSON object; the exception carries the token's path and its
            // actual type.
            throw JsonException.Create(token, token.GetPath(), KeyComparisons.FormatWith(StringTable.DecodeString(2109225408), CultureInfo.InvariantCulture, token.Type));
        }

        EnumerationItem referenceToken;
        // An object holding this key becomes a deferred schema that only carries the reference
        // text. Its other keys are ignored, and it is neither pushed nor registered by location.
        if (schemaObject.TryGetValue(StringTable.DecodeString(2109242857), out referenceToken))
        {
            SchemaDefinition deferredSchema = new SchemaDefinition();
            deferredSchema.SetReference((string)referenceToken);
            return deferredSchema;
        }

        // The location is the token path after three replacements, the third deleting its match. A
        // non-empty result gets one prefix, and every result then gets a second prefix, so the
        // root path still yields a non-empty key.
        string location = token.GetPath();
        location = KeyComparisons.Replace(location, StringTable.DecodeString(2109499737), StringTable.DecodeString(2109493067));
        location = KeyComparisons.Replace(location, StringTable.DecodeString(2109493034), StringTable.DecodeString(2109493067));
        location = KeyComparisons.Replace(location, StringTable.DecodeString(2109493074), string.Empty);
        if (!KeyComparisons.IsNullOrEmpty(location))
        {
            location = string.Concat(StringTable.DecodeString(2109493067), location);
        }
        location = string.Concat(StringTable.DecodeString(2109583750), location);

        SchemaDefinition existingSchema;
        // A node reached again through the same path returns the instance built the first time,
        // and it is not processed again.
        if (_documentSchemas.TryGetValue(location, out existingSchema))
        {
            return existingSchema;
        }

        SchemaDefinition schema = new SchemaDefinition();
        schema.SetLocation(location);
        Push(schema);
        ProcessSchemaProperties(schemaObject);
        // Push and ProcessSchemaProperties run before Pop, so every nested schema is built while
        // this schema is registered and current.
        return Pop();
    }

    private void ProcessSchemaProperties(JsonObjectNode schemaObject)
    {
        // Each key is compared against a fixed set of names, and keys that match none are skipped.
        // Scalar values are converted with explicit casts to the type each setter takes.
        foreach (KeyValuePair<string, EnumerationItem> property in schemaObject)
        {
            string key = property.Key;
            EnumerationItem value = property.Value;

            if (key == StringTable.DecodeString(2109665649))
            {
                GetCurrentSchema().SetType(ProcessType(value));
            }
            else if (key == StringTable.DecodeString(2109594303))
            {
                GetCurrentSchema().SetId((string)value);
            }
            else if (key == StringTable.DecodeString(2109225244))
            {
                GetCurrentSchema().SetTitle((string)value);
            }
            else if (key == StringTable.DecodeString(2109225224))
            {
                GetCurrentSchema().SetDescription((string)value);
            }
            else if (key == StringTable.DecodeString(2109225278))
            {
                GetCurrentSchema().SetProperties(ProcessProperties(value));
            }
            else if (key == StringTable.DecodeString(2109225263))
            {
                ProcessItems(value);
            }
            else if (key == StringTable.DecodeString(2109225307))
            {
                ProcessAdditionalProperties(value);
            }
            else if (key == StringTable.DecodeString(2109225334))
            {
                ProcessAdditionalItems(value);
            }
            else if (key == StringTable.DecodeString(2109225320))
            {
                GetCurrentSchema().SetPatternProperties(ProcessProperties(value));
            }
            else if (key == StringTable.DecodeString(2109225088))
            {
                GetCurrentSchema().SetRequired((bool)value);
            }
            else if (key == StringTable.DecodeString(2109225139))
            {
                GetCurrentSchema().SetRequires((string)value);
            }
            else if (key == StringTable.DecodeString(2109225122))
            {
                GetCurrentSchema().SetMinimum((double)value);
            }
            else if (key == StringTable.DecodeString(2109225132))
            {
                GetCurrentSchema().SetMaximum((double)value);
            }
            else if (key == StringTable.DecodeString(2109225182))
            {
                GetCurrentSchema().SetExclusiveMinimum((bool)value);
            }
            else if (key == StringTable.DecodeString(2109225201))
            {
                GetCurrentSchema().SetExclusiveMaximum((bool)value);
            }
            else if (key == StringTable.DecodeString(2109225192))
            {
                GetCurrentSchema().SetMaximumLength((int)value);
            }
            else if (key == StringTable.DecodeString(2109224984))
            {
                GetCurrentSchema().SetMinimumLength((int)value);
            }
            else if (key == StringTable.DecodeString(2109224968))
            {
                GetCurrentSchema().SetMaximumItems((int)value);
            }
            else if (key == StringTable.DecodeString(2109225019))
            {
                GetCurrentSchema().SetMinimumItems((int)value);
            }
            else if (key == StringTable.DecodeString(2109225002))
            {
                GetCurrentSchema().SetDivisibleBy((double)value);
            }
            else if (key == StringTable.DecodeString(2109225048))
            {
                GetCurrentSchema().SetDisallow(ProcessType(value));
            }
            else if (key == StringTable.DecodeString(2109721908))
            {
                // Default and enum values are deep-cloned so the schema does not share nodes with
                // the loaded token tree.
                GetCurrentSchema().SetDefault(value.DeepClone());
            }
            else if (key == StringTable.DecodeString(2109225035))
            {
                GetCurrentSchema().SetHidden((bool)value);
            }
            else if (key == StringTable.DecodeString(2109225076))
            {
                GetCurrentSchema().SetReadOnly((bool)value);
            }
            else if (key == StringTable.DecodeString(2109225063))
            {
                GetCurrentSchema().SetFormat((string)value);
            }
            else if (key == StringTable.DecodeString(2109239982))
            {
                GetCurrentSchema().SetPattern((string)value);
            }
            else if (key == StringTable.DecodeString(2109226896))
            {
                ProcessEnum(value);
            }
            else if (key == StringTable.DecodeString(2109226911))
            {
                ProcessExtends(value);
            }
            else if (key == StringTable.DecodeString(2109226889))
            {
                GetCurrentSchema().SetUniqueItems((bool)value);
            }
        }
    }

    /// <summary>
    /// Accepts either an array of schemas or a single schema. An empty array leaves the extends
    /// list unset, because SetExtends is reached only when at least one schema was built.
    /// </summary>
    private void ProcessExtends(EnumerationItem token)
    {
        IList<SchemaDefinition> schemas = new List<SchemaDefinition>();

        if (token.Type == ValueKind4.Array)
        {
            foreach (EnumerationItem schemaObject in (IEnumerable<EnumerationItem>)token)
            {
                schemas.Add(BuildSchema(schemaObject));
            }
        }
        else
        {
            SchemaDefinition schema = BuildSchema(token);
            if (schema != null)
            {
                schemas.Add(schema);
            }
        }

        if (schemas.Count > 0)
        {
            // This is read after the nested BuildSchema calls, so it relies on this schema being
            // current again once they return.
            GetCurrentSchema().SetExtends(schemas);
        }
    }

    /// <summary>
    /// The enum list is replaced on each call, so a repeated key keeps only the last array. Its
    /// values are deep-cloned in order, and duplicates are kept.
    /// </summary>
    private void ProcessEnum(EnumerationItem token)
    {
        if (token.Type != ValueKind4.Array)
        {
            throw JsonException.Create(token, token.GetPath(), KeyComparisons.FormatWith(StringTable.DecodeString(2109226943), CultureInfo.InvariantCulture, token.Type));
        }

        GetCurrentSchema().SetEnum(new List<EnumerationItem>());

        foreach (EnumerationItem enumValue in (IEnumerable<EnumerationItem>)token)
        {
            GetCurrentSchema().GetEnum().Add(enumValue.DeepClone());
        }
    }

    /// <summary>
    /// A boolean only sets the allow flag; any other value must be a schema object, or BuildSchema
    /// throws.
    /// </summary>
    private void ProcessAdditionalProperties(EnumerationItem token)
    {
        if (token.Type == ValueKind4.Boolean)
        {
            GetCurrentSchema().SetAllowAdditionalProperties((bool)token);
            return;
        }

        GetCurrentSchema().SetAdditionalProperties(BuildSchema(token));
    }

    private void ProcessAdditionalItems(EnumerationItem token)
    {
        if (token.Type == ValueKind4.Boolean)
        {
            GetCurrentSchema().SetAllowAdditionalItems((bool)token);
            return;
        }

        GetCurrentSchema().SetAdditionalItems(BuildSchema(token));
    }

    /// <summary>
    /// Used for both plain and pattern properties. C# evaluates GetCurrentSchema() at the call site
    /// before this method runs, so the nested builds cannot redirect the result to another schema.
    /// </summary>
    private IDictionary<string, SchemaDefinition> ProcessProperties(EnumerationItem token)
    {
        IDictionary<string, SchemaDefinition> properties = new Dictionary<string, SchemaDefinition>();

        if (token.Type != ValueKind4.Object)
        {
            throw JsonException.Create(token, token.GetPath(), KeyComparisons.FormatWith(StringTable.DecodeString(2109227006), CultureInfo.InvariantCulture, token.Type));
        }

        // Each child is cast to JsonProperty, and a name seen twice throws instead of overwriting
        // the first entry.
        foreach (JsonProperty property in (IEnumerable<EnumerationItem>)token)
        {
            if (properties.ContainsKey(property.GetName()))
            {
                throw new JsonException(KeyComparisons.FormatWith(StringTable.DecodeString(2109226784), CultureInfo.InvariantCulture, property.GetName()));
            }

            properties.Add(property.GetName(), BuildSchema(property.GetValue()));
        }

        return properties;
    }

    /// <summary>
    /// The items list is reset before the type check, so a value of the wrong type throws after
    /// leaving an empty list behind.
    /// </summary>
    private void ProcessItems(EnumerationItem token)
    {
        GetCurrentSchema().SetItems(new List<SchemaDefinition>());

        switch (token.Type)
        {
            case ValueKind4.Object:
                // The receiver GetCurrentSchema().GetItems() is evaluated before the BuildSchema
                // argument, so the item lands in the outer schema's list even though the nested
                // build pushes a new current schema.
                GetCurrentSchema().GetItems().Add(BuildSchema(token));
                GetCurrentSchema().SetPositionalItemsValidation(false);
                return;
            case ValueKind4.Array:
                // An array turns on positional validation, with one schema per element in array
                // order; an empty array gives positional validation with no items.
                GetCurrentSchema().SetPositionalItemsValidation(true);
                foreach (EnumerationItem schemaToken in (IEnumerable<EnumerationItem>)token)
                {
                    GetCurrentSchema().GetItems().Add(BuildSchema(schemaToken));
                }
                break;
            default:
                throw JsonException.Create(token, token.GetPath(), KeyComparisons.FormatWith(StringTable.DecodeString(2109226875), CultureInfo.InvariantCulture, token.Type));
        }
    }

    private JsonSchemaType? ProcessType(EnumerationItem token)
    {
        switch (token.Type)
        {
            case ValueKind4.Array:
                // Flags are combined with OR starting from None, so an empty array yields None.
                // For two valid names, the result is the OR of both parsed flags.
                JsonSchemaType? allowedTypes = JsonSchemaType.None;

                foreach (EnumerationItem typeToken in (IEnumerable<EnumerationItem>)token)
                {
                    if (typeToken.Type != ValueKind4.String)
                    {
                        throw JsonException.Create(typeToken, typeToken.GetPath(), KeyComparisons.FormatWith(StringTable.DecodeString(2109226636), CultureInfo.InvariantCulture, token.Type));
                    }

                    allowedTypes = allowedTypes | ParseSchemaType((string)typeToken);
                }

                return allowedTypes;
            case ValueKind4.String:
                return ParseSchemaType((string)token);
            default:
                throw JsonException.Create(token, token.GetPath(), KeyComparisons.FormatWith(StringTable.DecodeString(2109226695), CultureInfo.InvariantCulture, token.Type));
        }
    }

    /// <summary>
    /// Looks the name up in SchemaTypeMap.SchemaTypeMap2, and a name absent from it throws a
    /// JsonException that includes the name.
    /// </summary>
    internal static JsonSchemaType ParseSchemaType(string type)
    {
        JsonSchemaType schemaType;
        if (!SchemaTypeMap.SchemaTypeMap2.TryGetValue(type, out schemaType))
        {
            throw new JsonException(KeyComparisons.FormatWith(StringTable.DecodeString(2109226503), CultureInfo.InvariantCulture, type));
        }

        return schemaType;
    }

    /// <summary>
    /// Mutable holder for a single JsonSchemaType value.
    /// </summary>
    private sealed class SchemaTypeHolder
    {
        public JsonSchemaType SchemaType;
    }
}
