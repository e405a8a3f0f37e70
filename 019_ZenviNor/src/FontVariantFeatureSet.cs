/*
 * Splits a font-variant value into six longhand properties: alternates, caps, east-asian,
 * ligatures, numeric and position. It first asks the resolver for each longhand's keyword lookup
 * table, then sorts the value's child items into six lists, and finally writes each list through
 * the base ApplyBorder with the same important flag. Items of kind 12 are copied into every list.
 * Identifier items are matched case-insensitively against the tables, and any other kind throws.
 * Keyword and GetValueType tie this writer to CssProperty.FontVariant, and IsConstant always
 * reports true.
 */
using System.Collections.Generic;

internal sealed class FontVariantFeatureSet : PropertyWriterBase
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513633);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.FontVariant;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
    {
        // Each cast assumes the resolver returns a NamedValueReader2 for that longhand. Any other
        // type throws InvalidCastException before any item is examined.
        Registry2<CodedValue> alternatesTable = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantAlternates)).GetLookupTable();
        Registry2<CodedValue> capsTable = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantCaps)).GetLookupTable();
        Registry2<CodedValue> eastAsianTable = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantEastAsian)).GetLookupTable();
        Registry2<CodedValue> ligaturesTable = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantLigatures)).GetLookupTable();
        Registry2<CodedValue> numericTable = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantNumeric)).GetLookupTable();
        Registry2<CodedValue> positionTable = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantPosition)).GetLookupTable();

        List<IValueAccessor> alternates = new List<IValueAccessor>();
        List<IValueAccessor> caps = new List<IValueAccessor>();
        List<IValueAccessor> eastAsian = new List<IValueAccessor>();
        List<IValueAccessor> ligatures = new List<IValueAccessor>();
        List<IValueAccessor> numeric = new List<IValueAccessor>();
        List<IValueAccessor> position = new List<IValueAccessor>();

        // Sorting finishes for every item before anything is written. An invalid item therefore
        // throws without any longhand having been emitted.
        foreach (IValueAccessor item in ChildCollector.Collect(value))
        {
            switch (item.GetShortValue())
            {
                // A kind-12 item is added unchanged to all six lists, so every longhand receives
                // it.
                case 12:
                    alternates.Add(item);
                    caps.Add(item);
                    eastAsian.Add(item);
                    ligatures.Add(item);
                    numeric.Add(item);
                    position.Add(item);
                    break;
                case 35:
                    // Lowercasing makes both the keyword comparison and the table lookups below
                    // case-insensitive.
                    string identifier = item.GetDescription().ToLowerInvariant();
                    // Either of these two keywords is replaced by one newly built identifier
                    // carrying the first keyword. The same instance is added to all six lists.
                    if (identifier == ResourceStrings2.GetString(-923434261) || identifier == ResourceStrings2.GetString(-923354851))
                    {
                        IValueAccessor keywordValue = ChildCollector.CreateIdentifier(null, ResourceStrings2.GetString(-923434261));
                        alternates.Add(keywordValue);
                        caps.Add(keywordValue);
                        eastAsian.Add(keywordValue);
                        ligatures.Add(keywordValue);
                        numeric.Add(keywordValue);
                        position.Add(keywordValue);
                    }
                    else if (alternatesTable.Find(identifier) != null)
                    {
                        alternates.Add(item);
                    }
                    else if (capsTable.Find(identifier) != null)
                    {
                        caps.Add(item);
                    }
                    else if (eastAsianTable.Find(identifier) != null)
                    {
                        eastAsian.Add(item);
                    }
                    else if (ligaturesTable.Find(identifier) != null)
                    {
                        ligatures.Add(item);
                    }
                    else if (numericTable.Find(identifier) != null)
                    {
                        numeric.Add(item);
                    }
                    else if (positionTable.Find(identifier) != null)
                    {
                        position.Add(item);
                    }
                    else
                    {
                        // An identifier that no table recognises stops the whole expansion with an
                        // exception.
                        throw FromIdentifier(identifier);
                    }
                    break;
                default:
                    // Any kind other than 12 or 35 is rejected, and the exception carries the kind
                    // value.
                    throw FromShort(item.GetShortValue());
            }
        }

        // The six longhands are always written in this order, including those whose list stayed
        // empty.
        ApplyBorder(sink, ResourceStrings2.GetString(-923511852), alternates, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923511882), caps, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923511922), eastAsian, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923511968), ligatures, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923511997), numeric, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923511976), position, important);
    }
}
