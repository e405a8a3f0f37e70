using System;
using Newtonsoft.Json.Schema;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

internal sealed partial class SchemaDefinition {
	/// <summary>
	/// Plain holder for JSON schema keywords. Reading and writing are done by JsonSchemaReader and
	/// SchemaJsonWriter. A nullable field left null means the keyword was not given, which is
	/// distinct from false or zero.
	/// </summary>
	private string id;
	private string title;
	private Nullable<bool> allowBlank;
	private Nullable<bool> enableStringDataConverting;
	private Nullable<bool> trustNoControl;
	private Nullable<bool> useDateTimeFormat;
	private string format;
	private Nullable<JsonSchemaType> type;
	private string pattern;
	private Nullable<int> minLength;
	private Nullable<int> maxLength;
	private Nullable<double> minimum;
	private Nullable<double> maximum;
	private Nullable<double> divisibleBy;
	private Nullable<bool> exclusiveMinimum;
	private Nullable<bool> exclusiveMaximum;
	private Nullable<int> minItems;
	private Nullable<int> maxItems;
	private IList<SchemaDefinition> items;
	/// <summary>
	/// Tells whether items holds one schema for every element or a separate schema for each
	/// position.
	/// </summary>
	private bool itemsIsSingleSchema;
	private SchemaDefinition extendedSchema;
	private bool uniqueItems;
	private bool allowAdditionalItems;
	private IDictionary<string, SchemaDefinition> properties;
	private SchemaDefinition additionalProperties;
	private IDictionary<string, SchemaDefinition> patternProperties;
	private bool allowAdditionalProperties;
	private string requires;
	private Nullable<JsonSchemaType> disallow;
	private IList<SchemaDefinition> definitions;
	private string reference;
	private string readerName;
	private string location;
	private bool isInternal;
	/// <summary>
	/// A new value for every instance, so two schemas with equal content still have different ids.
	/// </summary>
	private readonly string uniqueId = Guid.NewGuid().ToString(StringTable.DecodeString(2109504217));

	/// <summary>
	/// These two flags and the two additional items and properties flags start as true. Every other
	/// nullable stays null and every other bool stays false, so additional items and properties are
	/// allowed until they are set.
	/// </summary>
	public SchemaDefinition() {
		SetUseDateTimeFormat(true);
		SetEnableStringDataConverting(true);
		SetAllowAdditionalProperties(true);
		SetAllowAdditionalItems(true);
	}

	/// <summary>
	/// Gets the id.
	/// </summary>
	public string GetId() {
		return this.id;
	}

	/// <summary>
	/// Sets the id.
	/// </summary>
	public void SetId(string value) {
		this.id = value;
	}

	/// <summary>
	/// Gets the title.
	/// </summary>
	public string GetTitle() {
		return this.title;
	}

	/// <summary>
	/// Sets the title.
	/// </summary>
	public void SetTitle(string value) {
		this.title = value;
	}

	public Nullable<bool> GetAllowBlank() {
		return this.allowBlank;
	}

	public void SetAllowBlank(Nullable<bool> value) {
		this.allowBlank = value;
	}

	public Nullable<bool> GetEnableStringDataConverting() {
		return this.enableStringDataConverting;
	}

	public void SetEnableStringDataConverting(Nullable<bool> value) {
		this.enableStringDataConverting = value;
	}

	public Nullable<bool> GetTrustNoControl() {
		return this.trustNoControl;
	}

	public void SetTrustNoControl(Nullable<bool> value) {
		this.trustNoControl = value;
	}

	public Nullable<bool> GetUseDateTimeFormat() {
		return this.useDateTimeFormat;
	}

	public void SetUseDateTimeFormat(Nullable<bool> value) {
		this.useDateTimeFormat = value;
	}

	/// <summary>
	/// Gets the format.
	/// </summary>
	public string GetFormat() {
		return this.format;
	}

	/// <summary>
	/// Sets the format.
	/// </summary>
	public void SetFormat(string value) {
		this.format = value;
	}

	/// <summary>
	/// Gets the type.
	/// </summary>
	public Nullable<JsonSchemaType> GetSchemaType() {
		return this.type;
	}

	/// <summary>
	/// Sets the type.
	/// </summary>
	public void SetSchemaType(Nullable<JsonSchemaType> value) {
		this.type = value;
	}

	/// <summary>
	/// Gets the pattern.
	/// </summary>
	public string GetPattern() {
		return this.pattern;
	}

	/// <summary>
	/// Sets the pattern.
	/// </summary>
	public void SetPattern(string value) {
		this.pattern = value;
	}

	/// <summary>
	/// Gets the minimum length.
	/// </summary>
	public Nullable<int> GetMinLength() {
		return this.minLength;
	}

	/// <summary>
	/// Sets the minimum length.
	/// </summary>
	public void SetMinLength(Nullable<int> value) {
		this.minLength = value;
	}

	/// <summary>
	/// Gets the maximum length.
	/// </summary>
	public Nullable<int> GetMaxLength() {
		return this.maxLength;
	}

	/// <summary>
	/// Sets the maximum length.
	/// </summary>
	public void SetMaxLength(Nullable<int> value) {
		this.maxLength = value;
	}

	/// <summary>
	/// Gets the minimum.
	/// </summary>
	public Nullable<double> GetMinimum() {
		return this.minimum;
	}

	/// <summary>
	/// Sets the minimum.
	/// </summary>
	public void SetMinimum(Nullable<double> value) {
		this.minimum = value;
	}

	/// <summary>
	/// Gets the maximum.
	/// </summary>
	public Nullable<double> GetMaximum() {
		return this.maximum;
	}

	/// <summary>
	/// Sets the maximum.
	/// </summary>
	public void SetMaximum(Nullable<double> value) {
		this.maximum = value;
	}

	/// <summary>
	/// Gets a number that the value should be divisble by.
	/// </summary>
	public Nullable<double> GetDivisibleBy() {
		return this.divisibleBy;
	}

	/// <summary>
	/// Sets a number that the value should be divisble by.
	/// </summary>
	public void SetDivisibleBy(Nullable<double> value) {
		this.divisibleBy = value;
	}

	/// <summary>
	/// Gets a value indicating whether the minimum is exclusive.
	/// </summary>
	public Nullable<bool> GetExclusiveMinimum() {
		return this.exclusiveMinimum;
	}

	/// <summary>
	/// Sets a value indicating whether the minimum is exclusive.
	/// </summary>
	public void SetExclusiveMinimum(Nullable<bool> value) {
		this.exclusiveMinimum = value;
	}

	/// <summary>
	/// Gets a value indicating whether the maximum is exclusive.
	/// </summary>
	public Nullable<bool> GetExclusiveMaximum() {
		return this.exclusiveMaximum;
	}

	/// <summary>
	/// Sets a value indicating whether the maximum is exclusive.
	/// </summary>
	public void SetExclusiveMaximum(Nullable<bool> value) {
		this.exclusiveMaximum = value;
	}

	/// <summary>
	/// Gets the minimum number of items.
	/// </summary>
	public Nullable<int> GetMinItems() {
		return this.minItems;
	}

	/// <summary>
	/// Sets the minimum number of items.
	/// </summary>
	public void SetMinItems(Nullable<int> value) {
		this.minItems = value;
	}

	/// <summary>
	/// Gets the maximum number of items.
	/// </summary>
	public Nullable<int> GetMaxItems() {
		return this.maxItems;
	}

	/// <summary>
	/// Sets the maximum number of items.
	/// </summary>
	public void SetMaxItems(Nullable<int> value) {
		this.maxItems = value;
	}

	/// <summary>
	/// Gets the schema items.
	/// </summary>
	public IList<SchemaDefinition> GetItems() {
		return this.items;
	}

	/// <summary>
	/// Sets the schema items.
	/// </summary>
	public void SetItems(IList<SchemaDefinition> value) {
		this.items = value;
	}

	/// <summary>
	/// True when GetItems holds a single schema applied to every element, rather than one schema
	/// per position.
	/// </summary>
	public bool GetItemsIsSingleSchema() {
		return this.itemsIsSingleSchema;
	}

	public void SetItemsIsSingleSchema(bool value) {
		this.itemsIsSingleSchema = value;
	}

	/// <summary>
	/// The schema this one extends, or null. Setting it does not copy or merge any values.
	/// </summary>
	public SchemaDefinition GetExtendedSchema() {
		return this.extendedSchema;
	}

	public void SetExtendedSchema(SchemaDefinition value) {
		this.extendedSchema = value;
	}

	public bool GetUniqueItems() {
		return this.uniqueItems;
	}

	public void SetUniqueItems(bool value) {
		this.uniqueItems = value;
	}

	public bool GetAllowAdditionalItems() {
		return this.allowAdditionalItems;
	}

	public void SetAllowAdditionalItems(bool value) {
		this.allowAdditionalItems = value;
	}

	/// <summary>
	/// Gets a dictionary of the child schemas.
	/// </summary>
	public IDictionary<string, SchemaDefinition> GetProperties() {
		return this.properties;
	}

	/// <summary>
	/// Sets a dictionary of the child schemas.
	/// </summary>
	public void SetProperties(IDictionary<string, SchemaDefinition> value) {
		this.properties = value;
	}

	/// <summary>
	/// Gets the additional properties type.
	/// </summary>
	public SchemaDefinition GetAdditionalProperties() {
		return this.additionalProperties;
	}

	/// <summary>
	/// Sets the additional properties type.
	/// </summary>
	public void SetAdditionalProperties(SchemaDefinition value) {
		this.additionalProperties = value;
	}

	/// <summary>
	/// Gets a dictionary of the pattern properties.
	/// </summary>
	public IDictionary<string, SchemaDefinition> GetPatternProperties() {
		return this.patternProperties;
	}

	/// <summary>
	/// Sets a dictionary of the pattern properties.
	/// </summary>
	public void SetPatternProperties(IDictionary<string, SchemaDefinition> value) {
		this.patternProperties = value;
	}

	/// <summary>
	/// Gets a value indicating whether additional properties are allowed.
	/// </summary>
	public bool GetAllowAdditionalProperties() {
		return this.allowAdditionalProperties;
	}

	/// <summary>
	/// Sets a value indicating whether additional properties are allowed.
	/// </summary>
	public void SetAllowAdditionalProperties(bool value) {
		this.allowAdditionalProperties = value;
	}

	public string GetRequires() {
		return this.requires;
	}

	public void SetRequires(string value) {
		this.requires = value;
	}

	/// <summary>
	/// Gets a list of all enums.
	/// </summary>
	public IList<EnumerationItem> GetEnumeration() {
		return this.extendedSchemas;
	}

	/// <summary>
	/// Sets a list of all enums.
	/// </summary>
	public void SetEnumeration(IList<EnumerationItem> value) {
		this.extendedSchemas = value;
	}

	/// <summary>
	/// Gets a set of possible disallow types.
	/// </summary>
	public Nullable<JsonSchemaType> GetDisallow() {
		return this.disallow;
	}

	/// <summary>
	/// Sets a set of possible disallow types.
	/// </summary>
	public void SetDisallow(Nullable<JsonSchemaType> value) {
		this.disallow = value;
	}

	/// <summary>
	/// Gets the default value.
	/// </summary>
	public EnumerationItem GetDefaultValue() {
		return this.extendedChild;
	}

	/// <summary>
	/// Sets the default value.
	/// </summary>
	public void SetDefaultValue(EnumerationItem value) {
		this.extendedChild = value;
	}

	/// <summary>
	/// Schemas listed under this one, kept in the order they were set.
	/// </summary>
	public IList<SchemaDefinition> GetDefinitions() {
		return this.definitions;
	}

	public void SetDefinitions(IList<SchemaDefinition> value) {
		this.definitions = value;
	}

	/// <summary>
	/// Gets the reference location.
	/// </summary>
	public string GetReference() {
		return this.reference;
	}

	/// <summary>
	/// Sets the reference location.
	/// </summary>
	public void SetReference(string value) {
		this.reference = value;
	}

	/// <summary>
	/// These internal members carry reader and resolver bookkeeping, not schema keywords.
	/// </summary>
	internal string GetReaderName() {
		return this.readerName;
	}

	internal void SetReaderName(string value) {
		this.readerName = value;
	}

	internal string GetUniqueId() {
		return this.uniqueId;
	}

	internal string GetLocation() {
		return this.location;
	}

	internal void SetLocation(string value) {
		this.location = value;
	}

	internal bool GetIsInternal() {
		return this.isInternal;
	}

	internal void SetIsInternal(bool value) {
		this.isInternal = value;
	}

	/// <summary>
	/// Reads a schema from the specified reader.
	/// </summary>
	/// <param name="reader">The reader containing the JSON schema being read.</param>
	/// <returns>A <see cref="SchemaDefinition"/> object representing the JSON schema.</returns>
	public static SchemaDefinition ParseFromReader(JsonReader reader) {
		// A fresh ElementCollectionHolder is made on each call, so schemas read by earlier calls
		// are not visible to this one.
		return ParseFromReaderWithOptions(reader, new ElementCollectionHolder());
	}

	/// <summary>
	/// Reads a schema from the specified reader.
	/// </summary>
	/// <param name="reader">The reader containing the JSON schema being read.</param>
	/// <param name="resolver">The options used while reading.</param>
	/// <returns>A <see cref="SchemaDefinition"/> object representing the JSON schema.</returns>
	public static SchemaDefinition ParseFromReaderWithOptions(JsonReader reader, ElementCollectionHolder resolver) {
		ArgumentCheck.agsu(reader, StringTable.DecodeString(2109242795));
		ArgumentCheck.agsu(resolver, StringTable.DecodeString(2109225579));

		// Reader and resolver are checked before any reading, so a null argument throws before the
		// reader is touched.
		JsonSchemaReader schemaReader = new JsonSchemaReader(resolver);
		return schemaReader.ReadRootNode(reader);
	}

	/// <summary>
	/// Parses the specified json.
	/// </summary>
	/// <param name="json">The json.</param>
	/// <returns>A <see cref="SchemaDefinition"/> object representing the JSON schema.</returns>
	public static SchemaDefinition ParseText(string json) {
		return ParseTextWithOptions(json, new ElementCollectionHolder());
	}

	/// <summary>
	/// Parses the specified json.
	/// </summary>
	/// <param name="json">The json.</param>
	/// <param name="resolver">The options used while reading.</param>
	/// <returns>A <see cref="SchemaDefinition"/> object representing the JSON schema.</returns>
	public static SchemaDefinition ParseTextWithOptions(string json, ElementCollectionHolder resolver) {
		ArgumentCheck.agsu(json, StringTable.DecodeString(2109230891));

		// The reader and the StringReader under it are disposed once parsing returns or throws.
		using (JsonReader reader = new TextReaderAdapter(new StringReader(json))) {
			return ParseFromReaderWithOptions(reader, resolver);
		}
	}

	/// <summary>
	/// Writes this schema to a <see cref="JsonWriter"/>.
	/// </summary>
	/// <param name="writer">A <see cref="JsonWriter"/> into which this method will write.</param>
	public void WriteTo(JsonWriter writer) {
		// Uses a fresh ElementCollectionHolder, as ParseFromReader does, so nothing written
		// earlier is shared with this call.
		this.WriteToWithOptions(writer, new ElementCollectionHolder());
	}

	/// <summary>
	/// Writes this schema to a <see cref="JsonWriter"/>.
	/// </summary>
	/// <param name="writer">A <see cref="JsonWriter"/> into which this method will write.</param>
	/// <param name="resolver">The options used while writing.</param>
	public void WriteToWithOptions(JsonWriter writer, ElementCollectionHolder resolver) {
		ArgumentCheck.agsu(writer, StringTable.DecodeString(2109242384));
		ArgumentCheck.agsu(resolver, StringTable.DecodeString(2109225579));

		SchemaJsonWriter schemaWriter = new SchemaJsonWriter(writer, resolver);
		schemaWriter.WriteSchema(this);
	}

	public override string ToString() {
		// Invariant culture keeps numbers in the output independent of the current thread culture.
		System.IO.StringWriter sw = new System.IO.StringWriter(CultureInfo.InvariantCulture);
		JsonTextWriter2 writer = new JsonTextWriter2(sw);
		// Indented output. The text is meant to be read, not compared byte for byte.
		writer.zzk(ContainerKind.Indented);
		this.WriteTo(writer);
		return sw.ToString();
	}
}
