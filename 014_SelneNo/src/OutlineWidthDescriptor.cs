/*
 * Describes the outline-width property with three width keywords in a static lookup, Medium as the
 * default, and a single value. ReadValue adds a sign check after the base parse. ResolveValue
 * makes the width depend on the outline style found for the same container.
 */
using System.Runtime.CompilerServices;

internal sealed class OutlineWidthDescriptor : TypeNameReader
{
    private static Registry<ValueBase> values;

    static OutlineWidthDescriptor()
    {
        OutlineWidthDescriptor.values = new Registry<ValueBase>();
        OutlineWidthDescriptor.values.Add(StringDecoder.DecodeString(312695552), ValueCatalog.StandardProperties.Thin);
        OutlineWidthDescriptor.values.Add(StringDecoder.DecodeString(312694573), ValueCatalog.StandardProperties.Medium);
        OutlineWidthDescriptor.values.Add(StringDecoder.DecodeString(312695564), ValueCatalog.StandardProperties.Thick);
    }

    [SpecialNameAttribute]
    public override string GetDisplayName()
    {
        return StringDecoder.DecodeString(312702884);
    }

    [SpecialNameAttribute]
    public override CssProperty GetEnumKey()
    {
        return CssProperty.OutlineWidth;
    }

    [SpecialNameAttribute]
    public override bool IsMultiValued()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.Medium;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return OutlineWidthDescriptor.values;
    }

    public override ValueBase ReadValue(Context2 context, ParseContext parseContext)
    {
        ValueBase value = base.ReadValue(context, parseContext);
        // Only values whose code is 1 are cast to LineStyleBase. For those whose second code is
        // not 23, a negative GetFloatValue(1) throws a type error carrying the value's display
        // text.
        if (value.GetCode() == 1)
        {
            LineStyleBase lineStyle = (LineStyleBase)value;
            if (lineStyle.GetCode2() != 23)
            {
                if (lineStyle.GetFloatValue(1) < 0f)
                    throw ErrorFactory.CreateTypeError(value.ToDisplayString());
            }
        }
        return value;
    }

    public override ValueBase ResolveValue(IDocumentContainer container, ParseContext context, string optionName, ItemTable table, ValueBase defaultValue, int index)
    {
        ValueBase style = context.GetPropertyValue(container, optionName, context.GetPropertyName(CssProperty.OutlineStyle));
        // The reference comparison works because None and Hidden are shared catalog instances;
        // when the style is either one, the width resolves to Zero whatever was specified.
        if (object.ReferenceEquals(ValueCatalog.StandardProperties.None, style) || object.ReferenceEquals(ValueCatalog.StandardProperties.Hidden, style))
        {
            return ValueCatalog.StandardProperties.Zero;
        }
        // Any other style falls back to the base resolution with the same arguments.
        return base.ResolveValue(container, context, optionName, table, defaultValue, index);
    }
}
