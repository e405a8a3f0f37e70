/*
 * Holds the combined constraints of a JSON schema node: type flags, length, range and item limits,
 * enum values, child schemas and extension flags. Combine starts from a default node and folds
 * each SchemaDefinition into it, in order, through Merge. Each Merge step only narrows or widens
 * the result, by AND on permissive flags and OR on restrictive ones. A later definition can
 * therefore tighten the node but never loosen it. The getter and setter pairs are plain field
 * access with no validation.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Schema;

internal sealed partial class SchemaNode
{
    private bool required;
    /// <summary>
    /// Flags of the JSON types this node allows. It starts at Any, and Merge only removes bits from
    /// it.
    /// </summary>
    private JsonSchemaType schemaType;
    private int? minLength;
    private int? maxLength;
    private double? minimum;
    private double? maximum;
    private double? multipleOf;
    private bool exclusiveMinimum;
    private bool exclusiveMaximum;
    private int? minItems;
    private int? maxItems;
    private IList<string> enumValues;
    private IList<SchemaNode> tupleItems;
    private IDictionary<string, SchemaNode> properties;
    private IDictionary<string, SchemaNode> patternProperties;
    private SchemaNode itemSchema;
    private SchemaNode additionalSchema;
    private bool uniqueItems;
    private bool isExtendable;
    private bool allowsAdditional;
    private bool canHaveExtras;
    /// <summary>
    /// Flags of the types this node excludes. Merge only adds bits to it.
    /// </summary>
    private JsonSchemaType notType;

    /// <summary>
    /// Defaults: any type, extendable, additional items allowed, not required. Merge then restricts
    /// these.
    /// </summary>
    public SchemaNode()
    {
        SchemaType(JsonSchemaType.Any);
        this.IsExtendable(true);
        this.AllowsAdditional(true);
        Required(false);
    }

    public bool Required()
    {
        return this.required;
    }

    public void Required(bool value)
    {
        this.required = value;
    }

    public JsonSchemaType SchemaType()
    {
        return this.schemaType;
    }

    public void SchemaType(JsonSchemaType value)
    {
        this.schemaType = value;
    }

    public int? MinLength()
    {
        return this.minLength;
    }

    public void MinLength(int? value)
    {
        this.minLength = value;
    }

    public int? MaxLength()
    {
        return this.maxLength;
    }

    public void MaxLength(int? value)
    {
        this.maxLength = value;
    }

    public double? Minimum()
    {
        return this.minimum;
    }

    public void Minimum(double? value)
    {
        this.minimum = value;
    }

    public double? Maximum()
    {
        return this.maximum;
    }

    public void Maximum(double? value)
    {
        this.maximum = value;
    }

    public double? MultipleOf()
    {
        return this.multipleOf;
    }

    public void MultipleOf(double? value)
    {
        this.multipleOf = value;
    }

    public bool ExclusiveMinimum()
    {
        return this.exclusiveMinimum;
    }

    public void ExclusiveMinimum(bool value)
    {
        this.exclusiveMinimum = value;
    }

    public bool ExclusiveMaximum()
    {
        return this.exclusiveMaximum;
    }

    public void ExclusiveMaximum(bool value)
    {
        this.exclusiveMaximum = value;
    }

    public int? MinItems()
    {
        return this.minItems;
    }

    public void MinItems(int? value)
    {
        this.minItems = value;
    }

    public int? MaxItems()
    {
        return this.maxItems;
    }

    public void MaxItems(int? value)
    {
        this.maxItems = value;
    }

    public IList<string> EnumValues()
    {
        return this.enumValues;
    }

    public void EnumValues(IList<string> value)
    {
        this.enumValues = value;
    }

    public IList<SchemaNode> TupleItems()
    {
        return this.tupleItems;
    }

    public void TupleItems(IList<SchemaNode> value)
    {
        this.tupleItems = value;
    }

    public IDictionary<string, SchemaNode> Properties()
    {
        return this.properties;
    }

    public void Properties(IDictionary<string, SchemaNode> value)
    {
        this.properties = value;
    }

    public IDictionary<string, SchemaNode> PatternProperties()
    {
        return this.patternProperties;
    }

    public void PatternProperties(IDictionary<string, SchemaNode> value)
    {
        this.patternProperties = value;
    }

    public SchemaNode ItemSchema()
    {
        return this.itemSchema;
    }

    public void ItemSchema(SchemaNode value)
    {
        this.itemSchema = value;
    }

    public SchemaNode AdditionalSchema()
    {
        return this.additionalSchema;
    }

    public void AdditionalSchema(SchemaNode value)
    {
        this.additionalSchema = value;
    }

    public bool UniqueItems()
    {
        return this.uniqueItems;
    }

    public void UniqueItems(bool value)
    {
        this.uniqueItems = value;
    }

    public bool IsExtendable()
    {
        return this.isExtendable;
    }

    public void IsExtendable(bool value)
    {
        this.isExtendable = value;
    }

    public bool AllowsAdditional()
    {
        return this.allowsAdditional;
    }

    public void AllowsAdditional(bool value)
    {
        this.allowsAdditional = value;
    }

    public bool CanHaveExtras()
    {
        return this.canHaveExtras;
    }

    public void CanHaveExtras(bool value)
    {
        this.canHaveExtras = value;
    }

    /// <summary>
    /// Backed by the aglc field. It stays null until Merge meets a definition that has extensions.
    /// </summary>
    public IList<EnumerationItem> Extensions()
    {
        return this.aglc;
    }

    public void Extensions(IList<EnumerationItem> value)
    {
        this.aglc = value;
    }

    public JsonSchemaType NotType()
    {
        return this.notType;
    }

    public void NotType(JsonSchemaType value)
    {
        this.notType = value;
    }

    /// <summary>
    /// An empty list returns the default node unchanged.
    /// </summary>
    public static SchemaNode Combine(IList<SchemaDefinition> schemas)
    {
        SchemaNode result = new SchemaNode();
        foreach (SchemaDefinition current in schemas)
        {
            SchemaNode.Merge(result, current);
        }
        return result;
    }

    private static void Merge(SchemaNode model, SchemaDefinition schema)
    {
        // OR: once any definition marks the node required, it stays required.
        model.Required(model.Required() || schema.apml() == true);
        // A flags intersection: a null type counts as Any and so changes nothing. String|Null
        // merged with String gives String.
        model.SchemaType(model.SchemaType() & (schema.apmm() ?? JsonSchemaType.Any));
        // MinLength and MinItems go through aivc, Minimum keeps the larger and Maximum the smaller
        // value inline, while the other numeric limits go through aivb, so the two helpers must stay
        // paired with these fields.
        model.MinLength(DoubleComparer.aivc(model.MinLength(), schema.apmn()));
        model.MaxLength(DoubleComparer.aivb(model.MaxLength(), schema.apmx()));
        // Keeps the larger minimum: 3 then 5 gives 5. A null schema minimum compares as false and
        // keeps the current value, while a null current value takes the schema's value.
        model.Minimum(model.Minimum() == null || schema.apmo() > model.Minimum()
            ? schema.apmo() : model.Minimum());
        // Keeps the smaller maximum: 10 then 7 gives 7, with the same null handling as Minimum.
        model.Maximum(model.Maximum() == null || schema.apmy() < model.Maximum()
            ? schema.apmy() : model.Maximum());
        model.MultipleOf(DoubleComparer.aivb(model.MultipleOf(), schema.apnf()));
        model.ExclusiveMinimum(model.ExclusiveMinimum() || schema.kfu() == true);
        model.ExclusiveMaximum(model.ExclusiveMaximum() || schema.kfv() == true);
        model.MinItems(DoubleComparer.aivc(model.MinItems(), schema.apng()));
        model.MaxItems(DoubleComparer.aivb(model.MaxItems(), schema.apnj()));
        model.UniqueItems(model.UniqueItems() || schema.apmq());
        // AND for IsExtendable and AllowsAdditional: one definition that forbids them forbids them
        // for the result.
        model.IsExtendable(model.IsExtendable() && schema.apnk());
        model.AllowsAdditional(model.AllowsAdditional() && schema.apmz());
        model.CanHaveExtras(model.CanHaveExtras() || schema.apnh());
        // The list is created on first use and then merged through CollectionHelper.ole.
        if (schema.apmt() != null)
        {
            if (model.Extensions() == null)
            {
                model.Extensions(new List<EnumerationItem>());
            }
            CollectionHelper.ole<EnumerationItem>(model.Extensions(), schema.apmt(), EnumerationItem.athj());
        }
        // OR, with a null value counting as None, so excluded types build up across definitions.
        model.NotType(model.NotType() | (schema.apnc() ?? JsonSchemaType.None));
        // The enum list is created on first use and the schema's values are added through
        // CollectionHelper.olb.
        if (schema.apni() != null)
        {
            if (model.EnumValues() == null)
            {
                model.EnumValues(new List<string>());
            }
            CollectionHelper.olb<string>(model.EnumValues(), schema.apni());
        }
    }
}
