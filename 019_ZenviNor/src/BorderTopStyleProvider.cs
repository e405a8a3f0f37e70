/*
 * Splits a top-border shorthand declaration into separate color, style and width value lists, then
 * passes each list to the base ApplyBorder under a property name taken from resources. The
 * resolver's BorderTopColor, BorderTopStyle and BorderTopWidth properties supply the lookup tables
 * that decide where identifiers go. The provider reports itself as BorderTop and as not constant.
 */
using System.Collections.Generic;

internal sealed class BorderTopStyleProvider : PropertyWriterBase
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514558);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.BorderTop;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override void ApplyBorder(StyleResolver holder, IFileSink sink, IValueAccessor tokenizer, bool validate)
    {
        // The casts throw InvalidCastException if the resolver returns a property of another
        // reader type for these keys.
        Registry2<CodedValue> borderTopColorValues = ((NamedValueReader2)holder.GetProperty(CssProperty.BorderTopColor)).GetLookupTable();
        Registry2<CodedValue> borderTopStyleValues = ((NamedValueReader2)holder.GetProperty(CssProperty.BorderTopStyle)).GetLookupTable();
        Registry2<CodedValue> borderTopWidthValues = ((SymbolReferenceReader)holder.GetProperty(CssProperty.BorderTopWidth)).CreateLookup();

        List<IValueAccessor> colorValues = new List<IValueAccessor>();
        List<IValueAccessor> styleValues = new List<IValueAccessor>();
        List<IValueAccessor> widthValues = new List<IValueAccessor>();

        // Each collected value is routed by its short code; a value can land in several lists, and
        // codes not listed below are dropped.
        foreach (IValueAccessor value in ChildCollector.CollectValues(tokenizer))
        {
            switch (value.GetShortValue())
            {
                // Code 12 is added to all three lists.
                case 12:
                    colorValues.Add(value);
                    styleValues.Add(value);
                    widthValues.Add(value);
                    break;
                // The identifier is lowercased before lookup, so matching ignores case; a word
                // found in several tables goes to each of those lists, and a word found in none is
                // dropped.
                case 35:
                    string lowerIdent = value.GetDescription().ToLowerInvariant();
                    if (borderTopColorValues.Find(lowerIdent) != null)
                    {
                        colorValues.Add(value);
                    }
                    if (borderTopStyleValues.Find(lowerIdent) != null)
                    {
                        styleValues.Add(value);
                    }
                    if (borderTopWidthValues.Find(lowerIdent) != null)
                    {
                        widthValues.Add(value);
                    }
                    break;
                // Code 27 is treated as a color only.
                case 27:
                    colorValues.Add(value);
                    break;
                // Codes 13 to 23 go only to the width list.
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
                    widthValues.Add(value);
                    break;
            }
        }

        // Any list left empty gets one default value built from the same resource string, so each
        // of the three ApplyBorder calls always receives at least one entry.
        if (colorValues.Count == 0)
        {
            colorValues.Add(ChildCollector.CreateValue(null, ResourceStrings2.GetString(-923354851)));
        }
        if (styleValues.Count == 0)
        {
            styleValues.Add(ChildCollector.CreateValue(null, ResourceStrings2.GetString(-923354851)));
        }
        if (widthValues.Count == 0)
        {
            widthValues.Add(ChildCollector.CreateValue(null, ResourceStrings2.GetString(-923354851)));
        }

        // The three parts are applied in a fixed order: color, style, then width.
        ApplyBorder(sink, ResourceStrings2.GetString(-923514616), colorValues, validate);
        ApplyBorder(sink, ResourceStrings2.GetString(-923514186), styleValues, validate);
        ApplyBorder(sink, ResourceStrings2.GetString(-923514284), widthValues, validate);
    }
}
