/*
 * Mutable in-memory JSON schema: plain fields with get and set pairs for keywords such as type,
 * ranges, lengths, items, properties, enum values, default, allOf and reference. Internal
 * accessors cover origin, comment, lock state and a per-instance key. Parsing and writing are
 * delegated: Parse and ParseString hand a reader to a SchemaResolver bound to an ItemContainer,
 * WriteTo gives the node to a SchemaJsonWriter, and ToString writes indented JSON to a string.
 * Overloads without a container create a new one on each call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Schema;

internal sealed class JsonSchemaNode
{
    private string id;
    private string title;
    /// <summary>
    /// Nullable so an unset keyword (null) can be told apart from an explicit false.
    /// </summary>
    private bool? required;
    private bool? readOnly;
    private bool? hidden;
    private bool? transient;
    private string description;
    /// <summary>
    /// Null means no type restriction, and JsonSchemaGenerator.IsTypeCompatible treats it as
    /// accepting any type.
    /// </summary>
    private JsonSchemaType? type;
    private string pattern;
    /// <summary>
    /// The length, range and item-count limits stay null until set, meaning no bound was given.
    /// </summary>
    private int? minimumLength;
    private int? maximumLength;
    private double? minimum;
    private double? maximum;
    private double? divisibleBy;
    /// <summary>
    /// Kept separately from minimum and nullable, so null leaves exclusivity unset.
    /// </summary>
    private bool? exclusiveMinimum;
    private bool? exclusiveMaximum;
    private int? minimumItems;
    private int? maximumItems;
    /// <summary>
    /// Null until SetItems; no list is created by default, so a caller must set one before adding
    /// items.
    /// </summary>
    private IList<JsonSchemaNode> items;
    /// <summary>
    /// Starts false and isn't changed by the constructor.
    /// </summary>
    private bool allowAdditionalItems;
    private JsonSchemaNode additionalItems;
    /// <summary>
    /// Set to true by the constructor.
    /// </summary>
    private bool positionalItemsValidation;
    /// <summary>
    /// Starts false and isn't changed by the constructor.
    /// </summary>
    private bool allowAdditionalProperties;
    /// <summary>
    /// Null until SetProperties; JsonSchemaGenerator sets a fresh dictionary before adding entries.
    /// </summary>
    private IDictionary<string, JsonSchemaNode> properties;
    private JsonSchemaNode additionalProperties;
    private IDictionary<string, JsonSchemaNode> patternProperties;
    /// <summary>
    /// Set to true by the constructor; JsonSchemaGenerator turns it off for sealed types and on for
    /// open schemas.
    /// </summary>
    private bool allowUnconstrainedProperties;
    private string format;
    /// <summary>
    /// Null until set, with no list created by default.
    /// </summary>
    private IList<Node> enumValues;
    private JsonSchemaType? disallow;
    /// <summary>
    /// JsonSchemaGenerator fills this from a property's value through Node.FromObject.
    /// </summary>
    private Node defaultValue;
    private IList<JsonSchemaNode> allOf;
    private string reference;
    private string origin;
    private string comment;
    /// <summary>
    /// Only stored here: no setter in this class checks it before changing a field.
    /// </summary>
    private bool isLocked;
    /// <summary>
    /// Set once at construction from a new Guid formatted with a table string, so each node gets
    /// its own key even when every other field matches.
    /// </summary>
    private readonly string instanceKey = Guid.NewGuid().ToString(StringTable.GetString(1522989334));

    /// <summary>
    /// Unconstrained properties and positional item validation start enabled; the other bool fields
    /// start false and every reference or nullable field starts null.
    /// </summary>
    public JsonSchemaNode()
    {
        SetAllowUnconstrainedProperties(true);
        SetPositionalItemsValidation(true);
    }

    public string GetId()
    {
        return id;
    }

    public void SetId(string value)
    {
        id = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public bool? GetRequired()
    {
        return required;
    }

    public void SetRequired(bool? value)
    {
        required = value;
    }

    public bool? GetReadOnly()
    {
        return readOnly;
    }

    public void SetReadOnly(bool? value)
    {
        readOnly = value;
    }

    public bool? GetHidden()
    {
        return hidden;
    }

    public void SetHidden(bool? value)
    {
        hidden = value;
    }

    public bool? GetTransient()
    {
        return transient;
    }

    public void SetTransient(bool? value)
    {
        transient = value;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string value)
    {
        description = value;
    }

    /// <summary>
    /// The new modifier hides object.GetType, so on a JsonSchemaNode-typed variable this returns
    /// the schema type; called through an object reference it returns the runtime Type.
    /// </summary>
    public new JsonSchemaType? GetType()
    {
        return type;
    }

    public void SetType(JsonSchemaType? value)
    {
        type = value;
    }

    public string GetPattern()
    {
        return pattern;
    }

    public void SetPattern(string value)
    {
        pattern = value;
    }

    public int? GetMinimumLength()
    {
        return minimumLength;
    }

    public void SetMinimumLength(int? value)
    {
        minimumLength = value;
    }

    public int? GetMaximumLength()
    {
        return maximumLength;
    }

    public void SetMaximumLength(int? value)
    {
        maximumLength = value;
    }

    public double? GetMinimum()
    {
        return minimum;
    }

    public void SetMinimum(double? value)
    {
        minimum = value;
    }

    public double? GetMaximum()
    {
        return maximum;
    }

    public void SetMaximum(double? value)
    {
        maximum = value;
    }

    public double? GetDivisibleBy()
    {
        return divisibleBy;
    }

    public void SetDivisibleBy(double? value)
    {
        divisibleBy = value;
    }

    public bool? GetExclusiveMinimum()
    {
        return exclusiveMinimum;
    }

    public void SetExclusiveMinimum(bool? value)
    {
        exclusiveMinimum = value;
    }

    public bool? GetExclusiveMaximum()
    {
        return exclusiveMaximum;
    }

    public void SetExclusiveMaximum(bool? value)
    {
        exclusiveMaximum = value;
    }

    public int? GetMinimumItems()
    {
        return minimumItems;
    }

    public void SetMinimumItems(int? value)
    {
        minimumItems = value;
    }

    public int? GetMaximumItems()
    {
        return maximumItems;
    }

    public void SetMaximumItems(int? value)
    {
        maximumItems = value;
    }

    /// <summary>
    /// The list and dictionary accessors return and store the same reference, not a copy, so
    /// changes made through either reference appear in both.
    /// </summary>
    public IList<JsonSchemaNode> GetItems()
    {
        return items;
    }

    public void SetItems(IList<JsonSchemaNode> value)
    {
        items = value;
    }

    public bool GetAllowAdditionalItems()
    {
        return allowAdditionalItems;
    }

    public void SetAllowAdditionalItems(bool value)
    {
        allowAdditionalItems = value;
    }

    public JsonSchemaNode GetAdditionalItems()
    {
        return additionalItems;
    }

    public void SetAdditionalItems(JsonSchemaNode value)
    {
        additionalItems = value;
    }

    public bool GetPositionalItemsValidation()
    {
        return positionalItemsValidation;
    }

    public void SetPositionalItemsValidation(bool value)
    {
        positionalItemsValidation = value;
    }

    public bool GetAllowAdditionalProperties()
    {
        return allowAdditionalProperties;
    }

    public void SetAllowAdditionalProperties(bool value)
    {
        allowAdditionalProperties = value;
    }

    public IDictionary<string, JsonSchemaNode> GetProperties()
    {
        return properties;
    }

    /// <summary>
    /// JsonSchemaGenerator adds entries to the dictionary stored here, and its Add throws on a
    /// duplicate name.
    /// </summary>
    public void SetProperties(IDictionary<string, JsonSchemaNode> value)
    {
        properties = value;
    }

    public JsonSchemaNode GetAdditionalProperties()
    {
        return additionalProperties;
    }

    public void SetAdditionalProperties(JsonSchemaNode value)
    {
        additionalProperties = value;
    }

    public IDictionary<string, JsonSchemaNode> GetPatternProperties()
    {
        return patternProperties;
    }

    public void SetPatternProperties(IDictionary<string, JsonSchemaNode> value)
    {
        patternProperties = value;
    }

    public bool GetAllowUnconstrainedProperties()
    {
        return allowUnconstrainedProperties;
    }

    public void SetAllowUnconstrainedProperties(bool value)
    {
        allowUnconstrainedProperties = value;
    }

    public string GetFormat()
    {
        return format;
    }

    public void SetFormat(string value)
    {
        format = value;
    }

    public IList<Node> GetEnumValues()
    {
        return enumValues;
    }

    public void SetEnumValues(IList<Node> value)
    {
        enumValues = value;
    }

    public JsonSchemaType? GetDisallow()
    {
        return disallow;
    }

    public void SetDisallow(JsonSchemaType? value)
    {
        disallow = value;
    }

    public Node GetDefaultValue()
    {
        return defaultValue;
    }

    public void SetDefaultValue(Node value)
    {
        defaultValue = value;
    }

    public IList<JsonSchemaNode> GetAllOf()
    {
        return allOf;
    }

    public void SetAllOf(IList<JsonSchemaNode> value)
    {
        allOf = value;
    }

    public string GetReference()
    {
        return reference;
    }

    public void SetReference(string value)
    {
        reference = value;
    }

    internal string GetOrigin()
    {
        return origin;
    }

    internal void SetOrigin(string value)
    {
        origin = value;
    }

    /// <summary>
    /// No setter, so the key stays fixed for the node's lifetime.
    /// </summary>
    internal string GetInstanceKey()
    {
        return instanceKey;
    }

    internal string GetComment()
    {
        return comment;
    }

    internal void SetComment(string value)
    {
        comment = value;
    }

    internal bool GetIsLocked()
    {
        return isLocked;
    }

    internal void SetIsLocked(bool value)
    {
        isLocked = value;
    }

    public static JsonSchemaNode Parse(JsonReader reader)
    {
        // Each call builds its own empty ItemContainer.
        return Parse(reader, new ItemContainer());
    }

    public static JsonSchemaNode Parse(JsonReader reader, ItemContainer container)
    {
        // Both arguments are checked before any reading starts.
        ArgumentGuard.RequireNotNull(reader, StringTable.GetString(1523550357));
        ArgumentGuard.RequireNotNull(container, StringTable.GetString(1523568119));

        // A new SchemaResolver per call, bound to the given container.
        SchemaResolver resolver = new SchemaResolver(container);
        return resolver.ResolveSchema(reader);
    }

    public static JsonSchemaNode ParseString(string json)
    {
        return ParseString(json, new ItemContainer());
    }

    public static JsonSchemaNode ParseString(string json, ItemContainer container)
    {
        ArgumentGuard.RequireNotNull(json, StringTable.GetString(1523562854));

        // The reader is disposed after parsing, even when parsing throws.
        using (JsonReader reader = new ObjectTextReader(new StringReader(json)))
        {
            return Parse(reader, container);
        }
    }

    public void WriteTo(JsonWriter writer)
    {
        // Each call builds its own empty ItemContainer.
        WriteTo(writer, new ItemContainer());
    }

    public void WriteTo(JsonWriter writer, ItemContainer container)
    {
        ArgumentGuard.RequireNotNull(writer, StringTable.GetString(1523550812));
        ArgumentGuard.RequireNotNull(container, StringTable.GetString(1523568119));

        // A new SchemaJsonWriter per call wraps the given writer and container.
        SchemaJsonWriter schemaWriter = new SchemaJsonWriter(writer, container);
        schemaWriter.WriteSchema(this);
    }

    public override string ToString()
    {
        // The StringWriter uses the invariant culture as its format provider.
        StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture);
        ObjectWriter writer = new ObjectWriter(stringWriter);
        // Turns on indented output, then WriteTo with a fresh container does the writing.
        writer.SetFormatting(DateFormat.Indented);
        WriteTo(writer);
        return stringWriter.ToString();
    }
}
