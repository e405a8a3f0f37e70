/*
 * Writes a JsonSchemaNode as a JSON object through a JsonWriter, emitting each schema keyword only
 * when its value is present. Nested schemas in additional properties and items, property
 * dictionaries, items and extends go through WriteSchemaOrReference. If a nested schema has an id
 * for which the resolver's FindItem returns an item, only a small object holding that id is
 * written; otherwise a recursive WriteSchema writes it in full. Every schema written in full is
 * first added to the resolver's item list.
 */
using System.Collections.Generic;

internal sealed partial class SchemaJsonWriter
{
  private readonly JsonWriter writer;
  private readonly ItemContainer resolver;

  /// <summary>
  /// The writer is required; the resolver is not checked here but is used by every write.
  /// </summary>
  public SchemaJsonWriter(JsonWriter writer, ItemContainer resolver)
  {
    ArgumentGuard.RequireNotNull((object) writer, StringTable.GetString(1523550812));
    this.writer = writer;
    this.resolver = resolver;
  }

  private void WriteSchemaOrReference(JsonSchemaNode schema)
  {
    // A schema without an id is always written inline.
    if (schema.GetId() != null && this.resolver.FindItem(schema.GetId()) != null)
    {
      this.writer.WriteStartObject();
      this.writer.WritePropertyName(StringTable.GetString(1523551063));
      this.writer.WriteValue(schema.GetId());
      this.writer.WriteEndObject();
    }
    else
      this.WriteSchema(schema);
  }

  public void WriteSchema(JsonSchemaNode schema)
  {
    ArgumentGuard.RequireNotNull((object) schema, StringTable.GetString(1523567872));
    // Registers the schema before writing it, skipping the add if the list already contains it.
    if (!this.resolver.GetItems().Contains(schema))
      this.resolver.GetItems().Add(schema);
    this.writer.WriteStartObject();
    // Null values are skipped. A boxed empty nullable is also null, so any getter that returns an
    // unset nullable is omitted the same way.
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1522945840), schema.GetId());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523534341), schema.GetTitle());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1522673250), schema.GetDescription());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1522944455), (object) schema.GetRequired());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1522944401), (object) schema.GetReadOnly());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1522927486), (object) schema.GetHidden());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523566654), (object) schema.GetTransient());
    // The type is written only when set, through WriteType.
    if (schema.GetSchemaType().HasValue)
      this.WriteType(StringTable.GetString(1522945549), this.writer, schema.GetSchemaType().GetValueOrDefault());
    // Disallowed additional properties are written as the boolean false. When allowed, a schema is
    // written only if one is given, and nothing otherwise.
    if (!schema.GetAllowAdditionalProperties())
    {
      this.writer.WritePropertyName(StringTable.GetString(1523567705));
      this.writer.WriteValue(schema.GetAllowAdditionalProperties());
    }
    else if (schema.GetAdditionalProperties() != null)
    {
      this.writer.WritePropertyName(StringTable.GetString(1523567705));
      this.WriteSchemaOrReference(schema.GetAdditionalProperties());
    }
    // Additional items have the same three outcomes.
    if (!schema.GetAllowAdditionalItems())
    {
      this.writer.WritePropertyName(StringTable.GetString(1523567666));
      this.writer.WriteValue(schema.GetAllowAdditionalItems());
    }
    else if (schema.GetAdditionalItems() != null)
    {
      this.writer.WritePropertyName(StringTable.GetString(1523567666));
      this.WriteSchemaOrReference(schema.GetAdditionalItems());
    }
    this.WriteSchemaDictionary(this.writer, StringTable.GetString(1523567738), schema.GetProperties());
    this.WriteSchemaDictionary(this.writer, StringTable.GetString(1523567656), schema.GetPatternProperties());
    this.WriteItems(schema);
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523567857), (object) schema.GetMinimum());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523567847), (object) schema.GetMaximum());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523567829), (object) schema.GetExclusiveMinimum());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523567810), (object) schema.GetExclusiveMaximum());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523567787), (object) schema.GetMinimumLength());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523567803), (object) schema.GetMaximumLength());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523567752), (object) schema.GetMinimumItems());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523567771), (object) schema.GetMaximumItems());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523568505), (object) schema.GetDivisibleBy());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1523568472), schema.GetFormat());
    this.WritePropertyIfNotNull(this.writer, StringTable.GetString(1522945700), schema.GetPattern());
    if (schema.GetEnum() != null)
    {
      this.writer.WritePropertyName(StringTable.GetString(1523568463));
      this.writer.WriteStartArray();
      // Each enum value writes itself with no converters.
      foreach (Node node in schema.GetEnum())
        node.WriteTo(this.writer, new JsonConverterBase[0]);
      this.writer.WriteEndArray();
    }
    if (schema.GetDefault() != null)
    {
      this.writer.WritePropertyName(StringTable.GetString(1522928713));
      schema.GetDefault().WriteTo(this.writer, new JsonConverterBase[0]);
    }
    if (schema.GetDisallow().HasValue)
      this.WriteType(StringTable.GetString(1523568491), this.writer, schema.GetDisallow().GetValueOrDefault());
    // A single extended schema is written bare and several as an array; a null or empty list
    // writes nothing.
    if (schema.GetExtends() != null && schema.GetExtends().Count > 0)
    {
      this.writer.WritePropertyName(StringTable.GetString(1523568432));
      if (schema.GetExtends().Count == 1)
      {
        this.WriteSchemaOrReference(schema.GetExtends()[0]);
      }
      else
      {
        this.writer.WriteStartArray();
        foreach (JsonSchemaNode extended in schema.GetExtends())
          this.WriteSchemaOrReference(extended);
        this.writer.WriteEndArray();
      }
    }
    this.writer.WriteEndObject();
  }

  /// <summary>
  /// Skips a null dictionary; otherwise writes an object mapping each key to its schema or
  /// reference, in the dictionary's enumeration order.
  /// </summary>
  private void WriteSchemaDictionary(
    JsonWriter writer,
    string propertyName,
    IDictionary<string, JsonSchemaNode> schemas)
  {
    if (schemas == null)
      return;
    writer.WritePropertyName(propertyName);
    writer.WriteStartObject();
    foreach (KeyValuePair<string, JsonSchemaNode> entry in schemas)
    {
      writer.WritePropertyName(entry.Key);
      this.WriteSchemaOrReference(entry.Value);
    }
    writer.WriteEndObject();
  }

  /// <summary>
  /// Picks one of three shapes. With no item schemas and positional validation off, nothing is
  /// written. With positional validation off, the first schema is written, or an empty object if
  /// the list is empty. With it on, an array of every item schema is written, empty when the list
  /// is null.
  /// </summary>
  private void WriteItems(JsonSchemaNode schema)
  {
    if (schema.GetItemSchemas() == null && !schema.GetPositionalItemsValidation())
      return;
    this.writer.WritePropertyName(StringTable.GetString(1523567701));
    if (!schema.GetPositionalItemsValidation())
    {
      if (schema.GetItemSchemas() != null && schema.GetItemSchemas().Count > 0)
      {
        this.WriteSchemaOrReference(schema.GetItemSchemas()[0]);
        return;
      }
      this.writer.WriteStartObject();
      this.writer.WriteEndObject();
      return;
    }
    this.writer.WriteStartArray();
    if (schema.GetItemSchemas() != null)
    {
      foreach (JsonSchemaNode item in schema.GetItemSchemas())
        this.WriteSchemaOrReference(item);
    }
    this.writer.WriteEndArray();
  }

  /// <summary>
  /// Writes the name and the value together or not at all, so no property name is left without a
  /// value.
  /// </summary>
  private void WritePropertyIfNotNull(JsonWriter writer, string propertyName, object value)
  {
    if (value == null)
      return;
    writer.WritePropertyName(propertyName);
    writer.WriteValue(value);
  }
}
