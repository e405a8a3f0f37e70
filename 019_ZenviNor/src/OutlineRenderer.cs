/*
 * Splits the outline shorthand into its color, style and width parts. ApplyBorder takes the
 * keyword tables of the three longhand properties from the resolver. It sorts each part of the
 * value into one or more of three lists by its kind code and keyword, then writes one longhand per
 * list.
 */
using System.Collections.Generic;

internal sealed class OutlineRenderer : PropertyWriterBase
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513483);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.Outline;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
    {
        // The resolver must return these reader types for the three longhand properties, or the
        // casts throw InvalidCastException.
        Registry2<CodedValue> colors = ((NamedValueReader2)resolver.GetProperty(CssProperty.OutlineColor)).GetLookupTable();
        Registry2<CodedValue> styles = ((NamedValueReader2)resolver.GetProperty(CssProperty.OutlineStyle)).GetLookupTable();
        Registry2<CodedValue> widths = ((SymbolReferenceReader)resolver.GetProperty(CssProperty.OutlineWidth)).CreateLookup();
        List<IValueAccessor> list = new List<IValueAccessor>();
        List<IValueAccessor> list2 = new List<IValueAccessor>();
        List<IValueAccessor> list3 = new List<IValueAccessor>();
        foreach (IValueAccessor current in ChildCollector.Collect(value))
        {
            // Kind 12 goes into all three lists. Kind 27 counts as a color, kinds 13 to 23 count
            // as widths, and any other kind is dropped.
            switch (current.GetShortValue())
            {
                case 12:
                    list.Add(current);
                    list2.Add(current);
                    list3.Add(current);
                    break;
                case 35:
                    {
                        // Keywords are compared in invariant lower case. A keyword found in
                        // several tables is added to each matching list.
                        string text = current.GetDescription().ToLowerInvariant();
                        // A keyword equal to this fixed string counts as a color even when it is
                        // missing from the color table. If it is also in that table, it is added
                        // to the color list twice.
                        if (ResourceStrings2.GetString(-923516882) == text)
                        {
                            list.Add(current);
                        }
                        if (colors.Find(text) != null)
                        {
                            list.Add(current);
                        }
                        if (styles.Find(text) != null)
                        {
                            list2.Add(current);
                        }
                        if (widths.Find(text) != null)
                        {
                            list3.Add(current);
                        }
                        break;
                    }
                case 27:
                    list.Add(current);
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
                    list3.Add(current);
                    break;
            }
        }
        // The three longhands are written in color, style, width order. The calls are
        // unconditional, so an empty list is still passed on.
        ApplyBorder(sink, ResourceStrings2.GetString(-923513529), list, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923513517), list2, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923513553), list3, important);
    }
}
