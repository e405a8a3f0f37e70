/*
 * Combines several JsonSchemaNode schemas into one node. CreateFrom starts from the defaults the
 * constructor sets and folds each schema in, in list order, through Merge; an empty list yields
 * those defaults. Merge tightens each constraint: flags that restrict turn on if any source sets
 * them, flags that permit stay on only while every source allows them, and lists gain the sources'
 * entries. Items, properties, pattern properties and the additional-item and additional-property
 * schemas are not touched by Merge and change only through their setters.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Schema;

internal sealed class JsonSchemaNode2
{
	public static JsonSchemaNode2 CreateFrom(IList<JsonSchemaNode> schemas)
	{
		JsonSchemaNode2 result = new JsonSchemaNode2();
		foreach (JsonSchemaNode schema in schemas)
		{
			JsonSchemaNode2.Merge(result, schema);
		}
		return result;
	}

	private static void Merge(JsonSchemaNode2 result, JsonSchemaNode source)
	{
		// Required is sticky: once a source is required it stays true, so sources false, true,
		// false end true; a null required on a source counts as false.
		if (result.GetRequired())
		{
			bool value = true;
			result.SetRequired(value);
		}
		else
		{
			bool? flag = source.GetRequired();
			bool sourceRequired = flag.GetValueOrDefault();
			result.SetRequired(sourceRequired);
		}
		JsonSchemaType? jsonSchemaType = source.GetSchemaType();
		// Types combine by bitwise AND, and a source with no type counts as Any, which leaves the
		// result unchanged; String|Integer merged with Integer|Null leaves Integer.
		result.SetSchemaType(result.GetSchemaType() & (jsonSchemaType ?? JsonSchemaType.Any));
		// Lower bounds go through HexDigits.Max and upper bounds through HexDigits.Min; how a null
		// bound on either side is treated is decided there.
		result.SetMinimumLength(HexDigits.Max(result.GetMinimumLength(), source.GetMinimumLength()));
		result.SetMaximumLength(HexDigits.Min(result.GetMaximumLength(), source.GetMaximumLength()));
		result.SetMinimum(HexDigits.Max(result.GetMinimum(), source.GetMinimum()));
		// The maximum takes the smaller value, like the other upper bounds.
		result.SetMaximum(HexDigits.Min(result.GetMaximum(), source.GetMaximum()));
		// The divisor is combined with Max, the same function used for the lower bounds.
		result.SetDivisibleBy(HexDigits.Max(result.GetDivisibleBy(), source.GetDivisibleBy()));
		// An exclusive bound stays exclusive once any source marks it, and a null flag on the
		// source counts as false.
		result.SetExclusiveMinimum(result.GetExclusiveMinimum() || source.GetExclusiveMinimum().GetValueOrDefault());
		result.SetExclusiveMaximum(result.GetExclusiveMaximum() || source.GetExclusiveMaximum().GetValueOrDefault());
		result.SetMinimumItems(HexDigits.Max(result.GetMinimumItems(), source.GetMinimumItems()));
		result.SetMaximumItems(HexDigits.Min(result.GetMaximumItems(), source.GetMaximumItems()));
		result.SetUniqueItems(result.GetUniqueItems() || source.GetUniqueItems());
		// Permissions need every source: one schema that forbids additional properties or items
		// turns the flag off for good.
		result.SetAllowAdditionalProperties(result.GetAllowAdditionalProperties() && source.GetAllowAdditionalProperties());
		result.SetAllowAdditionalItems(result.GetAllowAdditionalItems() && source.GetAllowAdditionalItems());
		result.SetAllowAny(result.GetAllowAny() || source.GetAllowAny());
		// The result's enum list stays null until some source brings values; they are then added
		// through AddRangeDistinct using Node's equality comparer.
		if (source.GetEnumValues() != null)
		{
			if (result.GetEnumValues() == null)
			{
				result.SetEnumValues(new List<Node>());
			}
			ConstructorLookup.AddRangeDistinct<Node>(result.GetEnumValues(), source.GetEnumValues(), Node.GetEqualityComparer());
		}
		// Disallowed types accumulate by bitwise OR, and a null source value adds nothing.
		result.SetDisallowedTypes(result.GetDisallowedTypes() | source.GetDisallowedTypes().GetValueOrDefault());
		// Each source offers at most one required property name, added through AddDistinct to a
		// list created on first use.
		if (source.GetRequiredProperty() != null)
		{
			if (result.GetRequiredProperties() == null)
			{
				result.SetRequiredProperties(new List<string>());
			}
			ConstructorLookup.AddDistinct<string>(result.GetRequiredProperties(), source.GetRequiredProperty());
		}
	}

	public bool GetRequired()
	{
		return required;
	}

	public void SetRequired(bool value)
	{
		required = value;
	}

	public JsonSchemaType GetSchemaType()
	{
		return schemaType;
	}

	public void SetSchemaType(JsonSchemaType value)
	{
		schemaType = value;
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

	public bool GetExclusiveMinimum()
	{
		return exclusiveMinimum;
	}

	public void SetExclusiveMinimum(bool value)
	{
		exclusiveMinimum = value;
	}

	public bool GetExclusiveMaximum()
	{
		return exclusiveMaximum;
	}

	public void SetExclusiveMaximum(bool value)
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

	public IList<string> GetRequiredProperties()
	{
		return requiredProperties;
	}

	public void SetRequiredProperties(IList<string> value)
	{
		requiredProperties = value;
	}

	public IList<JsonSchemaNode2> GetItems()
	{
		return items;
	}

	public void SetItems(IList<JsonSchemaNode2> value)
	{
		items = value;
	}

	public IDictionary<string, JsonSchemaNode2> GetProperties()
	{
		return properties;
	}

	public void SetProperties(IDictionary<string, JsonSchemaNode2> value)
	{
		properties = value;
	}

	public IDictionary<string, JsonSchemaNode2> GetPatternProperties()
	{
		return patternProperties;
	}

	public void SetPatternProperties(IDictionary<string, JsonSchemaNode2> value)
	{
		patternProperties = value;
	}

	public JsonSchemaNode2 GetAdditionalItems()
	{
		return additionalItems;
	}

	public void SetAdditionalItems(JsonSchemaNode2 value)
	{
		additionalItems = value;
	}

	public JsonSchemaNode2 GetAdditionalProperties()
	{
		return additionalProperties;
	}

	public void SetAdditionalProperties(JsonSchemaNode2 value)
	{
		additionalProperties = value;
	}

	public bool GetUniqueItems()
	{
		return uniqueItems;
	}

	public void SetUniqueItems(bool value)
	{
		uniqueItems = value;
	}

	public bool GetAllowAdditionalProperties()
	{
		return allowAdditionalProperties;
	}

	public void SetAllowAdditionalProperties(bool value)
	{
		allowAdditionalProperties = value;
	}

	public bool GetAllowAdditionalItems()
	{
		return allowAdditionalItems;
	}

	public void SetAllowAdditionalItems(bool value)
	{
		allowAdditionalItems = value;
	}

	public bool GetAllowAny()
	{
		return allowAny;
	}

	public void SetAllowAny(bool value)
	{
		allowAny = value;
	}

	public IList<Node> GetEnumValues()
	{
		return enumValues;
	}

	public void SetEnumValues(IList<Node> value)
	{
		enumValues = value;
	}

	public JsonSchemaType GetDisallowedTypes()
	{
		return disallowedTypes;
	}

	public void SetDisallowedTypes(JsonSchemaType value)
	{
		disallowedTypes = value;
	}

	/// <summary>
	/// These defaults are the neutral start for merging: Any type and allowed additional properties
	/// and items leave a first source's values unchanged under AND.
	/// </summary>
	public JsonSchemaNode2()
	{
		SetSchemaType(JsonSchemaType.Any);
		SetAllowAdditionalProperties(true);
		SetAllowAdditionalItems(true);
		SetRequired(false);
	}

	private bool required;

	private JsonSchemaType schemaType;

	private int? minimumLength;

	private int? maximumLength;

	private double? minimum;

	private double? maximum;

	private double? divisibleBy;

	private bool exclusiveMinimum;

	private bool exclusiveMaximum;

	private int? minimumItems;

	private int? maximumItems;

	private IList<string> requiredProperties;

	private IList<JsonSchemaNode2> items;

	private IDictionary<string, JsonSchemaNode2> properties;

	private IDictionary<string, JsonSchemaNode2> patternProperties;

	private JsonSchemaNode2 additionalItems;

	private JsonSchemaNode2 additionalProperties;

	private bool uniqueItems;

	private bool allowAdditionalProperties;

	private bool allowAdditionalItems;

	private bool allowAny;

	private IList<Node> enumValues;

	/// <summary>
	/// Starts at the enum's zero value, so only the merged sources decide which types are
	/// disallowed.
	/// </summary>
	private JsonSchemaType disallowedTypes;
}
