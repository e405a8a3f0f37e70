using System.Collections.Generic;

/// <summary>
/// Handles the right border shorthand property.
/// </summary>
internal sealed class BorderRightHandler : PropertyWriterBase
{
    /// <summary> Gets the keyword. </summary>
    /// <returns> The keyword. </returns>
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514543);
    }

    /// <summary> Gets the property. </summary>
    /// <returns> The property. </returns>
    public override CssProperty GetValueType()
    {
        return CssProperty.BorderRight;
    }

    /// <summary> Gets a value indicating whether this instance is constant. </summary>
    /// <returns> Always false. </returns>
    public override bool IsConstant()
    {
        return false;
    }

    /// <summary> Splits the value into color, style and width and applies them. </summary>
    /// <param name="style"> Style resolver providing the lookups. </param>
    /// <param name="sink"> Target to apply to. </param>
    /// <param name="value"> Component value to parse. </param>
    /// <param name="important"> Flag passed to the target. </param>
    public override void ApplyBorder(
                                    StyleResolver style,
                                    IFileSink sink,
                                    IValueAccessor value,
                                    bool important)
    {
        List<IValueAccessor> colors, widths, styles;
        string keyword;

        // The lookups come from the top-border properties; the right border shares their keyword
        // sets.
        Registry2<CodedValue> colorLookup = ((NamedValueReader2)style.GetProperty(CssProperty.BorderTopColor)).GetLookupTable();
        Registry2<CodedValue> styleLookup = ((NamedValueReader2)style.GetProperty(CssProperty.BorderTopStyle)).GetLookupTable();
        Registry2<CodedValue> widthLookup = ((SymbolReferenceReader)style.GetProperty(CssProperty.BorderTopWidth)).CreateLookup();

        colors = new List<IValueAccessor>();
        styles = new List<IValueAccessor>();
        widths = new List<IValueAccessor>();

        foreach (IValueAccessor item in ChildCollector.bwvk(value))
        {
            // A value whose short type fits none of the cases is ignored and lands in no list.
            switch (item.GetShortValue())
            {
                // This kind of value is added to all three lists, so it applies to colour, style
                // and width alike.
                case 12:
                    colors.Add(item);
                    styles.Add(item);
                    widths.Add(item);
                    break;

                case 35:
                    // An identifier is matched case-insensitively against each lookup, and one
                    // keyword may go to several lists when several lookups know it.
                    keyword = item.GetDescription().ToLowerInvariant();

                    if (colorLookup.drok(keyword) != null)
                    {
                        colors.Add(item);
                    }

                    if (styleLookup.drok(keyword) != null)
                    {
                        styles.Add(item);
                    }

                    if (widthLookup.drok(keyword) != null)
                    {
                        widths.Add(item);
                    }

                    break;

                // This kind of value can only be a colour.
                case 27:
                    colors.Add(item);
                    break;

                // This range of short types is treated as a width value.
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
                    widths.Add(item);
                    break;
            }
        }

        // Any part the shorthand leaves out gets the same default value, so the three longhands
        // are always written.
        if (colors.Count == 0)
        {
            colors.Add(ChildCollector.bwva(null, ResourceStrings2.GetString(-923354851)));
        }

        if (styles.Count == 0)
        {
            styles.Add(ChildCollector.bwva(null, ResourceStrings2.GetString(-923354851)));
        }

        if (widths.Count == 0)
        {
            widths.Add(ChildCollector.bwva(null, ResourceStrings2.GetString(-923354851)));
        }

        // Colour, style and width are applied in that order, each with the same importance flag.
        ApplyBorder(sink, ResourceStrings2.GetString(-923514143), colors, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923514225), styles, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923514323), widths, important);
    }
}
