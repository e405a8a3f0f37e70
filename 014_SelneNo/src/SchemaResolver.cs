/*
 * Builds a JsonSchemaNode tree from JSON read through a Newtonsoft JsonReader. ResolveSchema loads
 * the token, keeps it as rootObject, builds the schema recursively and then calls
 * ResolveReferences on the result. BuildSchema turns each JSON object into a node keyed by an
 * origin path derived from the token's path, registers it before reading its keys, and returns the
 * registered node for a path seen before. ProcessSchemaProperties dispatches each key to a setter
 * or to a helper that recurses into BuildSchema, and the current schema is shared state set by
 * PushSchema and ended by PopSchema.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Schema;

internal sealed partial class SchemaResolver
{
    /// <summary>
    /// PushSchema appends each node here as it becomes current.
    /// </summary>
    private readonly IList<JsonSchemaNode> schemaStack;
    /// <summary>
    /// Every node built through PushSchema is also added to the container's items.
    /// </summary>
    private readonly ItemContainer container;
    /// <summary>
    /// Maps origin paths to nodes so each path resolves to one node; Dictionary.Add in PushSchema
    /// throws on a repeated origin, which BuildSchema avoids by checking this map first.
    /// </summary>
    private readonly IDictionary<string, JsonSchemaNode> schemasByOrigin;
    private JsonSchemaNode currentSchema;
    /// <summary>
    /// Set with as, so it stays null when the root token is not an IQueryContext.
    /// </summary>
    private IQueryContext rootObject;

    public SchemaResolver(ItemContainer container)
    {
        schemaStack = new List<JsonSchemaNode>();
        schemasByOrigin = new Dictionary<string, JsonSchemaNode>();
        this.container = container;
    }

    /// <summary>
    /// Registers the node everywhere it is tracked before any of its keys are read, so nested
    /// builds that reach the same origin get this node back.
    /// </summary>
    private void PushSchema(JsonSchemaNode schema)
    {
        currentSchema = schema;
        schemaStack.Add(schema);
        container.GetItems().Add(schema);
        schemasByOrigin.Add(schema.GetOrigin(), schema);
    }

    private JsonSchemaNode CurrentSchema()
    {
        return currentSchema;
    }

    internal JsonSchemaNode ResolveSchema(Newtonsoft.Json.JsonReader reader)
    {
        var token = Node.atjc(reader);
        rootObject = token as IQueryContext;
        var result = BuildSchema(token);
        // References are resolved only after the whole tree has been built.
        ResolveReferences(result);
        return result;
    }

    /// <summary>
    /// The text is URI-unescaped first, then two table-string replacements run in order, so the
    /// second sees the output of the first.
    /// </summary>
    private string UnescapeReference(string reference)
    {
        return Uri.UnescapeDataString(reference)
            .Replace(StringTable.GetString(1523568100), StringTable.GetString(1522870010)).Replace(StringTable.GetString(1523568111),
                StringTable.GetString(1522560865));
    }

    private JsonSchemaNode BuildSchema(Node token)
    {
        // Any token that is not an IQueryContext throws a JsonException carrying the token and its
        // path.
        if (!(token is IQueryContext schemaObject))
        {
            throw Newtonsoft.Json.JsonException.Create(token, token.atie(),
                StringHelper.Format(StringTable.GetString(1523568038), CultureInfo.InvariantCulture, token.Type));
        }

        Node value;
        // An object holding this key yields a bare node with only a comment set; its other keys
        // are ignored, and the node is neither made current nor registered by origin.
        if (schemaObject.TryGetValue(StringTable.GetString(1523551063), out value))
        {
            var schemaNode = new JsonSchemaNode();
            schemaNode.SetComment((string)value);
            return schemaNode;
        }

        // The origin comes from the token path: dots and opening brackets become slashes and one
        // table string is removed; a non-empty result gets a table prefix, and a further prefix
        // goes in front in every case, so even the root has an origin.
        var path = token.atie().Replace('.', '/').Replace('[', '/').Replace(StringTable.GetString(1522929931), string.Empty);
        if (!StringHelper.IsEmpty(path))
        {
            path = StringTable.GetString(1522870010) + path;
        }

        path = StringTable.GetString(1522945851) + path;
        // Returning the registered node means a token path met twice maps to a single schema node.
        if (schemasByOrigin.TryGetValue(path, out var existingSchema))
        {
            return existingSchema;
        }

        var newSchema = new JsonSchemaNode();
        newSchema.SetOrigin(path);
        PushSchema(newSchema);
        // Keys are read while the new node is current; PopSchema then ends that scope, and its
        // result is what is returned.
        ProcessSchemaProperties(schemaObject);
        return PopSchema();
    }

    private void ProcessSchemaProperties(IQueryContext schemaObject)
    {
        foreach (var item in schemaObject)
        {
            var key = item.Key;
            // Keys are matched by FNV hash first and then by exact string comparison, so a key
            // that only shares a hash with a known name is skipped by continue, and keys with no
            // matching case are ignored.
            switch (FnvHasher.ComputeHash(key))
            {
                default:
                    continue;
                case 1361572173u:
                    if (key != StringTable.GetString(1522945549))
                    {
                        continue;
                    }

                    // Type accepts a single name or an array of names and is stored as a flag set;
                    // see ProcessType.
                    CurrentSchema().SetType(ProcessType(item.Value));
                    break;
                case 926444256u:
                    if (key != StringTable.GetString(1522945840))
                    {
                        continue;
                    }

                    CurrentSchema().SetId((string)item.Value);
                    break;
                case 2556802313u:
                    if (key != StringTable.GetString(1523534341))
                    {
                        continue;
                    }

                    CurrentSchema().SetTitle((string)item.Value);
                    break;
                case 879704937u:
                    if (key != StringTable.GetString(1522673250))
                    {
                        continue;
                    }

                    CurrentSchema().SetDescription((string)item.Value);
                    break;
                case 299789532u:
                    if (key != StringTable.GetString(1523567738))
                    {
                        continue;
                    }

                    // CurrentSchema() is evaluated before its argument, so the setter targets this
                    // object's node even though ProcessProperties recurses into BuildSchema.
                    CurrentSchema().SetProperties(ProcessProperties(item.Value));
                    break;
                case 981021583u:
                    if (key != StringTable.GetString(1523567701))
                    {
                        continue;
                    }

                    ProcessItems(item.Value);
                    break;
                case 479998177u:
                    if (key != StringTable.GetString(1523567705))
                    {
                        continue;
                    }

                    ProcessAdditionalProperties(item.Value);
                    break;
                case 2051482624u:
                    if (key != StringTable.GetString(1523567666))
                    {
                        continue;
                    }

                    ProcessAdditionalItems(item.Value);
                    break;
                case 3947606640u:
                    if (key != StringTable.GetString(1523567656))
                    {
                        continue;
                    }

                    // Pattern properties reuse ProcessProperties, so they follow the same
                    // object-only and duplicate-name rules.
                    CurrentSchema().SetPatternProperties(ProcessProperties(item.Value));
                    break;
                case 2223801888u:
                    if (key != StringTable.GetString(1522944455))
                    {
                        continue;
                    }

                    CurrentSchema().SetRequired((bool)item.Value);
                    break;
                case 2609687125u:
                    if (key != StringTable.GetString(1523567616))
                    {
                        continue;
                    }

                    CurrentSchema().SetFormat((string)item.Value);
                    break;
                case 2474713847u:
                    if (key != StringTable.GetString(1523567857))
                    {
                        continue;
                    }

                    CurrentSchema().SetMaximum((double)item.Value);
                    break;
                case 1542649473u:
                    if (key != StringTable.GetString(1523567847))
                    {
                        continue;
                    }

                    CurrentSchema().SetDivisibleBy((double)item.Value);
                    break;
                case 1913005517u:
                    if (key != StringTable.GetString(1523567829))
                    {
                        continue;
                    }

                    CurrentSchema().SetExclusiveMinimum((bool)item.Value);
                    break;
                case 1693958795u:
                    if (key != StringTable.GetString(1523567810))
                    {
                        continue;
                    }

                    CurrentSchema().SetExclusiveMaximum((bool)item.Value);
                    break;
                case 3526559937u:
                    if (key != StringTable.GetString(1523567803))
                    {
                        continue;
                    }

                    CurrentSchema().SetMaximumLength((int)item.Value);
                    break;
                case 2957261815u:
                    if (key != StringTable.GetString(1523567787))
                    {
                        continue;
                    }

                    CurrentSchema().SetMinimumLength((int)item.Value);
                    break;
                case 4244322099u:
                    if (key != StringTable.GetString(1523567771))
                    {
                        continue;
                    }

                    CurrentSchema().SetMaximumItems((int)item.Value);
                    break;
                case 334560121u:
                    if (key != StringTable.GetString(1523567752))
                    {
                        continue;
                    }

                    CurrentSchema().SetMinimumItems((int)item.Value);
                    break;
                case 353304077u:
                    if (key != StringTable.GetString(1523568505))
                    {
                        continue;
                    }

                    CurrentSchema().SetMinimum((double)item.Value);
                    break;
                case 2692244416u:
                    if (key != StringTable.GetString(1523568491))
                    {
                        continue;
                    }

                    // Disallow is parsed exactly as type is, into a flag set.
                    CurrentSchema().SetDisallow(ProcessType(item.Value));
                    break;
                case 2470140894u:
                    if (key != StringTable.GetString(1522928713))
                    {
                        continue;
                    }

                    // The default value is stored as the result of atji() rather than as the token
                    // itself, as enum values are in ProcessEnum.
                    CurrentSchema().SetDefaultValue(item.Value.atji());
                    break;
                case 4128829753u:
                    if (key != StringTable.GetString(1522927486))
                    {
                        continue;
                    }

                    CurrentSchema().SetHidden((bool)item.Value);
                    break;
                case 3456888823u:
                    if (key != StringTable.GetString(1522944401))
                    {
                        continue;
                    }

                    CurrentSchema().SetReadOnly((bool)item.Value);
                    break;
                case 3114108242u:
                    if (key != StringTable.GetString(1523568472))
                    {
                        continue;
                    }

                    CurrentSchema().SetReference((string)item.Value);
                    break;
                case 2268922153u:
                    if (key != StringTable.GetString(1522945700))
                    {
                        continue;
                    }

                    CurrentSchema().SetPattern((string)item.Value);
                    break;
                case 2171383808u:
                    if (key != StringTable.GetString(1523568463))
                    {
                        continue;
                    }

                    ProcessEnum(item.Value);
                    break;
                case 2642794062u:
                    if (key != StringTable.GetString(1523568432))
                    {
                        continue;
                    }

                    ProcessAllOf(item.Value);
                    break;
                case 3522602594u:
                    if (key != StringTable.GetString(1523568422))
                    {
                        continue;
                    }

                    CurrentSchema().SetAllowAdditionalProperties((bool)item.Value);
                    break;
            }
        }
    }

    /// <summary>
    /// An array yields one schema per element and any other token a single schema; the list is set
    /// only when non-empty, so an empty array leaves allOf unset.
    /// </summary>
    private void ProcessAllOf(Node token)
    {
        IList<JsonSchemaNode> list = new List<JsonSchemaNode>();
        if (token.Type == JsonTokenType.Array)
        {
            // Each element is built separately, so a non-object element throws from BuildSchema.
            foreach (Node item in token)
            {
                list.Add(BuildSchema(item));
            }
        }
        else
        {
            var schemaNode = BuildSchema(token);
            if (schemaNode != null)
            {
                list.Add(schemaNode);
            }
        }

        if (list.Count > 0)
        {
            CurrentSchema().SetAllOf(list);
        }
    }

    private void ProcessEnum(Node token)
    {
        // Only an array is accepted; a new list replaces any earlier enum values, and each element
        // is added after atji().
        if (token.Type != JsonTokenType.Array)
        {
            throw Newtonsoft.Json.JsonException.Create(token, token.atie(),
                StringHelper.Format(StringTable.GetString(1523568400), CultureInfo.InvariantCulture, token.Type));
        }

        CurrentSchema().SetEnumValues(new List<Node>());
        foreach (Node item in token)
        {
            CurrentSchema().GetEnumValues().Add(item.atji());
        }
    }

    private void ProcessAdditionalProperties(Node token)
    {
        // A boolean sets the flag; any other token is built as a schema, so a non-object throws
        // from BuildSchema.
        if (token.Type == JsonTokenType.Boolean)
        {
            CurrentSchema().SetAllowUnconstrainedProperties((bool)token);
        }
        else
        {
            CurrentSchema().SetAdditionalProperties(BuildSchema(token));
        }
    }

    private void ProcessAdditionalItems(Node token)
    {
        // Same split as ProcessAdditionalProperties, applied to additional items.
        if (token.Type == JsonTokenType.Boolean)
        {
            CurrentSchema().SetPositionalItemsValidation((bool)token);
        }
        else
        {
            CurrentSchema().SetAdditionalItems(BuildSchema(token));
        }
    }

    /// <summary>
    /// Requires an object; each property name maps to the schema built from its value, and a
    /// repeated name throws a JsonException naming it.
    /// </summary>
    private IDictionary<string, JsonSchemaNode> ProcessProperties(Node token)
    {
        IDictionary<string, JsonSchemaNode> dictionary = new Dictionary<string, JsonSchemaNode>();
        if (token.Type != JsonTokenType.Object)
        {
            throw Newtonsoft.Json.JsonException.Create(token, token.atie(),
                StringHelper.Format(StringTable.GetString(1523568593), CultureInfo.InvariantCulture, token.Type));
        }

        // Each child of the object is read as an IChildNode to get its name and value.
        foreach (IChildNode item in token)
        {
            if (dictionary.ContainsKey(item.PropertyName()))
            {
                throw new Newtonsoft.Json.JsonException(StringHelper.Format(StringTable.GetString(1523568543),
                    CultureInfo.InvariantCulture, item.PropertyName()));
            }

            dictionary.Add(item.PropertyName(), BuildSchema(item.Value()));
        }

        return dictionary;
    }

    private void ProcessItems(Node token)
    {
        // The items list is replaced before the type check, so even a token that throws leaves an
        // empty list on the current schema.
        CurrentSchema().SetItems(new List<JsonSchemaNode>());
        switch (token.Type)
        {
            case JsonTokenType.Object:
                // The receiver is read before BuildSchema runs; the following
                // SetAllowAdditionalItems reads CurrentSchema() again and so relies on PopSchema
                // having made the outer node current.
                CurrentSchema().GetItems().Add(BuildSchema(token));
                CurrentSchema().SetAllowAdditionalItems(false);
                break;
            case JsonTokenType.Array:
                // Setting the flag before recursing keeps it on this node, whatever the nested
                // builds leave current.
                CurrentSchema().SetAllowAdditionalItems(true);
                {
                    foreach (Node item in token)
                    {
                        CurrentSchema().GetItems().Add(BuildSchema(item));
                    }

                    break;
                }
            default:
                throw Newtonsoft.Json.JsonException.Create(token, token.atie(),
                    StringHelper.Format(StringTable.GetString(1523568212), CultureInfo.InvariantCulture, token.Type));
        }
    }

    /// <summary>
    /// Returns a flag set: an array starts from None and ORs in each name, so two names give both
    /// flags; a non-string element or a token that is neither array nor string throws.
    /// </summary>
    private JsonSchemaType? ProcessType(Node token)
    {
        switch (token.Type)
        {
            case JsonTokenType.Array:
                {
                    JsonSchemaType? jsonSchemaType = JsonSchemaType.None;
                    foreach (Node item in token)
                    {
                        if (item.Type != JsonTokenType.String)
                        {
                            throw Newtonsoft.Json.JsonException.Create(item, item.atie(),
                                StringHelper.Format(StringTable.GetString(1523568163), CultureInfo.InvariantCulture, token.Type));
                        }

                        jsonSchemaType |= ParseSchemaType((string)item);
                    }

                    return jsonSchemaType;
                }
            case JsonTokenType.String:
                return ParseSchemaType((string)token);
            default:
                throw Newtonsoft.Json.JsonException.Create(token, token.atie(),
                    StringHelper.Format(StringTable.GetString(1523568376), CultureInfo.InvariantCulture, token.Type));
        }
    }

    /// <summary>
    /// Looks the name up in JsonSchemaTypeMap.SchemaTypesByName; an unknown name throws a
    /// JsonException naming the input.
    /// </summary>
    internal static JsonSchemaType ParseSchemaType(string type)
    {
        if (!JsonSchemaTypeMap.SchemaTypesByName.TryGetValue(type, out var value))
        {
            throw new Newtonsoft.Json.JsonException(StringHelper.Format(StringTable.GetString(1523568312),
                CultureInfo.InvariantCulture, type));
        }

        return value;
    }

    /// <summary>
    /// Predicate holder whose MatchesType is true when a name-to-type pair maps to targetType.
    /// </summary>
    private sealed class TypeMatcher
    {
        public JsonSchemaType targetType;

        internal bool MatchesType(KeyValuePair<string, JsonSchemaType> pair)
        {
            return pair.Value == targetType;
        }
    }
}
