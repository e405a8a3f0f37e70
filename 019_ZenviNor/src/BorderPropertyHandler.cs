/*
 * Splits a border shorthand value into color, style and width lists and writes each one as its own
 * property. Each child value is routed by its short value code. Keyword items are checked against
 * the lookup tables of the top-side color, style and width properties. A list left empty gets a
 * default value, and the three lists are written in color, style, width order.
 */
using System.Collections.Generic;

internal sealed class BorderPropertyHandler : PropertyWriterBase
{
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514578);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.BorderBottom;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    /// <summary>
    /// An item can land in more than one list. Code 12 goes to all three, and a code 35 keyword
    /// joins every list whose table knows it. Codes missing from the switch are dropped.
    /// </summary>
    public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
    {
        List<IValueAccessor> colorValues, widthValues, styleValues;
        string keyword;
        // These casts need the resolver to return these reader types for the top-side properties;
        // any other type throws InvalidCastException here.
        var _borderTopColor = ((NamedValueReader2)resolver.GetProperty(CssProperty.BorderTopColor)).GetLookupTable();
        var _borderTopStyle = ((NamedValueReader2)resolver.GetProperty(CssProperty.BorderTopStyle)).GetLookupTable();
        var _borderTopWidth = ((SymbolReferenceReader)resolver.GetProperty(CssProperty.BorderTopWidth)).CreateLookup();
        
        colorValues = new List<IValueAccessor>();
        styleValues = new List<IValueAccessor>();
        widthValues = new List<IValueAccessor>();
        foreach (var item in ChildCollector.GetChildren(value))
        {
            switch (item.GetShortValue())
            {
                case 12:
                    colorValues.Add(item);
                    styleValues.Add(item);
                    widthValues.Add(item);
                    break;
                case 35:
                    // The description is lowercased before each Find, so every table is searched
                    // with the lowercase form.
                    keyword = item.GetDescription().ToLowerInvariant();
                    if (_borderTopColor.Find(keyword) != null)
                        colorValues.Add(item);
                    if (_borderTopStyle.Find(keyword) != null)
                        styleValues.Add(item);
                    if (_borderTopWidth.Find(keyword) != null)
                        widthValues.Add(item);
                    break;
                case 27:
                    colorValues.Add(item);
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                    widthValues.Add(item);
                    break;
            }
        }

        // A list that matched nothing still gets one value, built from the same resource string in
        // all three cases, so each property is always written.
        if (colorValues.Count == 0) colorValues.Add(ChildCollector.CreateValue(null, ResourceStrings2.GetString(-923354851)));
        if (styleValues.Count == 0) styleValues.Add(ChildCollector.CreateValue(null, ResourceStrings2.GetString(-923354851)));
        if (widthValues.Count == 0) widthValues.Add(ChildCollector.CreateValue(null, ResourceStrings2.GetString(-923354851)));
        
        ApplyBorder(sink, ResourceStrings2.GetString(-923514120), colorValues, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923514266), styleValues, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923514364), widthValues, important);
    }
}
