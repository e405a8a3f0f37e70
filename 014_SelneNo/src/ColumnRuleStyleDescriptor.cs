/// <summary>
/// Describes the column rule width property: it is not inherited, it defaults to the standard
/// Medium value, and it accepts three known keyword entries that map to the standard Thin, Medium
/// and Thick values. To resolve a value, it first reads the computed column rule style for the same
/// property context. If that style is none or hidden, the width becomes zero; otherwise the base
/// resolution handles the value.
/// </summary>
internal sealed class ColumnRuleStyleDescriptor : TypeNameReader
{
    /// <summary>
    /// Filled once by the static constructor and shared by every instance; GetKnownTypes hands out
    /// this same registry object rather than a copy.
    /// </summary>
    private static Registry<ValueBase> knownValues;

    static ColumnRuleStyleDescriptor()
    {
        knownValues = new Registry<ValueBase>();
        knownValues.Add(StringDecoder.DecodeString(312695552), ValueCatalog.StandardProperties.Thin);
        knownValues.Add(StringDecoder.DecodeString(312694573), ValueCatalog.StandardProperties.Medium);
        knownValues.Add(StringDecoder.DecodeString(312695564), ValueCatalog.StandardProperties.Thick);
    }

    public override string GetStyleName()
    {
        return StringDecoder.DecodeString(312675019);
    }

    public override CssProperty GetValueKind()
    {
        return CssProperty.ColumnRuleWidth;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.Medium;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownValues;
    }

    public override ValueBase ResolveValue(IDocumentContainer document, ParseContext context, string propertyName, ItemTable items, ValueBase value, int depth)
    {
        ValueBase ruleStyle = context.GetComputedValue(document, propertyName, context.GetPropertyKey(CssProperty.ColumnRuleStyle));
        // This is a reference comparison, so it matches only when the computed style is the same
        // instance as the catalog's None or Hidden entry; an equal but separate value object falls
        // through to the base resolution.
        if (object.ReferenceEquals(ValueCatalog.StandardProperties.None, ruleStyle) || object.ReferenceEquals(ValueCatalog.StandardProperties.Hidden, ruleStyle))
        {
            return ValueCatalog.StandardProperties.Zero;
        }

        return base.ResolveValue(document, context, propertyName, items, value, depth);
    }
}
