/*
 * Writes layout-option and document-setting sections as nested elements through the context's
 * ElementWriter3, naming elements from a prefix and attributes through NameBuilder.enbe(prefix,
 * ...). Each writer opens an element with efsg, emits attributes and child sections, then closes
 * it with efsh under the same name, so nesting follows call order. Null parts are skipped, and
 * whole sections are skipped when frozen or when cupd() is true unless forced.
 */
using ZenbeMex;
using System;

internal static class ReportWriter2
{
    internal static void WriteSection(LayoutOptions3 options, IDocumentContext2 context, Boolean isPrimary)
    {
        // isPrimary picks one of two prefixes; this entry point never forces output, so frozen
        // options write nothing.
        WriteSectionNamed(isPrimary ? StringTable2.Lookup(-2076792820) : StringTable2.Lookup(-2076887082), options, context, false);
    }

    internal static void WriteSectionNamed(String prefix, LayoutOptions3 options, IDocumentContext2 context, Boolean force)
    {
        if (options == null)
        {
            return;
        }
        if (!force
        && options.IsFrozen())
        {
            return;
        }
        // The element name uses the prefix as passed in; only afterwards may one particular prefix
        // be swapped for the non-primary prefix, which then names the attributes and child
        // elements.
        String elementName = string.Format(StringTable2.Lookup(-2076316089), (Object)prefix);
        if (prefix == StringTable2.Lookup(-2076316043))
        {
            prefix =
            StringTable2.Lookup(-2076887082);
        }
        // Children go in a fixed order: angle data, composite key, triple, then tab stops. The
        // first two are not null-checked, so FirstOptions and SecondOptions must be non-null.
        ElementWriter3 writer = context.GetLoader();
        writer.efsg(elementName);
        WriteAngle(prefix, options.FirstOptions(), writer, context.GetResolver());
        WriteCompositeKey(prefix, options.SecondOptions(), writer);
        WriteTriple(prefix, options.ThirdOptions(), context);
        ChartPartWriter.WriteEntries(options.TabStops(), context);
        writer.efsh(elementName);
    }

    private static void WriteCompositeKey(String prefix, CompositeKey5 key, ElementWriter3 writer)
    {
        String elementName = string.Format(StringTable2.Lookup(-2076316061), (Object)prefix);
        writer.efsg(elementName);
        writer.cmvb(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076317241)), DrawingEnumMaps.FormatNhi(key.GetKind()));
        writer.cmvb(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076849706)), DrawingEnumMaps.FormatUus(key.GetLocation()));
        // WriteParameters writes nothing when the path is null.
        WriteParameters(prefix, key.GetPath(), writer);
        writer.efsh(elementName);
    }

    private static void WriteTriple(String prefix, TripleKey2 triple, IDocumentContext2 context)
    {
        if (triple == null)
        {
            return;
        }
        ElementWriter3 writer = context.GetLoader();
        String elementName = string.Format(StringTable2.Lookup(-2076316016), (Object)prefix);
        writer.efsg(elementName);
        // Each of the three range values supplies its amks, amkt and amku parts; the first becomes
        // a vector element, the second and third coordinate elements.
        RangeValue value = triple.GetFirst();
        ShapeXmlWriter.WriteVectorElement(string.Format(StringTable2.Lookup(-2076316027), (Object)prefix), value.amks(), value.amkt(), value.amku(), writer);
        value = triple.GetSecond();
        ShapeXmlWriter.WriteCoordinateElement(string.Format(StringTable2.Lookup(-2076315980), (Object)prefix), value.amks(), value.amkt(), value.amku(), writer);
        value = triple.GetThird();
        ShapeXmlWriter.WriteCoordinateElement(string.Format(StringTable2.Lookup(-2076315995), (Object)prefix), value.amks(), value.amkt(), value.amku(), writer);
        ChartPartWriter.WriteEntries(triple.TabStops(), context);
        writer.efsh(elementName);
    }

    private static void WriteAngle(String prefix, AngleData angle, ElementWriter3 writer, CompatMode mode)
    {
        // The compatibility mode only affects how dzys() is formatted below.
        Boolean isFlipped
        = mode == CompatMode.Flipped;
        String elementName = string.Format(StringTable2.Lookup(-2076315952), (Object)prefix);
        writer.efsg(elementName);
        writer.cmvb(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076791075)), DrawingEnumMaps.FormatCzo(angle.dzyr()));
        // The shape attribute is always written; the second attribute only when MathUtil.efpg
        // reports dzyq().eteo() does not match 180, and the third only when dzys() does not match
        // 1.
        if (!MathUtil.efpg(angle.dzyq().eteo(), 180d))
        {
            writer.cmuy(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076317187)), angle.dzyq().etem());
        }
        if (!MathUtil.efpg(angle.dzys(), 1d))
        {
            writer.cmvb(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076317205)), NumberFormatter2.dehy(angle.dzys(), isFlipped));
        }
        WriteParameters(prefix, angle.dzyt(), writer);
        writer.efsh(elementName);
    }

    private static void WriteParameters(String prefix, ParameterGroup group, ElementWriter3 writer)
    {
        if (group == null)
        {
            return;
        }
        String elementName = string.Format(StringTable2.Lookup(-2076315961), (Object)prefix);
        writer.efsg(elementName);
        // All three parameter values are written, each through etem().
        writer.cmuy(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076317665)), group.Primary().etem());
        writer.cmuy(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076317675)), group.Secondary().etem());
        writer.cmuy(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076766488)), group.Tertiary().etem());
        writer.efsh(elementName);
    }

    internal static void WriteModuleSection(DocumentSettingsSet settings, IDocumentContext2 context, Boolean isPrimary)
    {
        WriteModule(isPrimary ? StringTable2.Lookup(-2076792820) : StringTable2.Lookup(-2076887082), settings, context, false);
    }

    internal static void WriteModule(String prefix, DocumentSettingsSet settings, IDocumentContext2 context, Boolean force)
    {
        if (settings == null)
        {
            return;
        }
        if (!force
        && settings.cupd())
        {
            return;
        }
        // The suffix depends on whether the prefix equals the primary prefix string, so primary
        // and secondary module sections get different element names.
        String suffix =
        prefix == StringTable2.Lookup(-2076792820)
          ? StringTable2.Lookup(-2076315919)
          : StringTable2.Lookup(-2076322057);
        String elementName = string.Format(StringTable2.Lookup(-2076723146), (Object)prefix, (Object)suffix);
        ElementWriter3 writer = context.GetLoader();
        writer.efsg(elementName);
        writer.cmuz(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076317328)), settings.cupb());
        writer.cmuz(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076317337)), settings.cupa());
        writer.cmuy(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076317296)), DrawingEnumMaps.FormatUpn(settings.cupc()), StringTable2.Lookup(-2076790401));
        writer.cmuz(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076887434)), settings.cuoz());
        // After the attributes come two optional entries, two optional chart parts, then tab
        // stops; the tab stops always use the non-primary prefix string whatever prefix was passed
        // in.
        WriteEntry(prefix, StringTable2.Lookup(-2076317307), settings.cuov(), writer);
        WriteEntry(prefix, StringTable2.Lookup(-2076317264), settings.cuow(), writer);
        WriteChartPart(prefix, settings.cuoy(), context);
        WriteSecondaryChartPart(prefix, settings.cuox(), context);
        ChartPartWriter.WriteNamedEntries(StringTable2.Lookup(-2076887082), settings.TabStops(), context);
        writer.efsh(elementName);
    }

    private static void WriteChartPart(String prefix, ColorConverter4 color, IDocumentContext2 context)
    {
        if (color == null)
        {
            return;
        }
        // This and WriteSecondaryChartPart differ only in the element name wrapped around the same
        // ChartXmlWriter.WriteChart call.
        String elementName = string.Format(StringTable2.Lookup(-2076315933), (Object)prefix);
        context.GetLoader().efsg(elementName);
        ChartXmlWriter.WriteChart(prefix, color, context);
        context.GetLoader().efsh(elementName);
    }

    private static void WriteSecondaryChartPart(String prefix, ColorConverter4 color, IDocumentContext2 context)
    {
        if (color == null)
        {
            return;
        }
        String elementName = string.Format(StringTable2.Lookup(-2076319468), (Object)prefix);
        context.GetLoader().efsg(elementName);
        ChartXmlWriter.WriteChart(prefix, color, context);
        context.GetLoader().efsh(elementName);
    }

    private static void WriteEntry(String prefix, String name, EntryData entry, ElementWriter3 writer)
    {
        if (entry == null)
        {
            return;
        }
        // Uses the same two-part name format as the module element, with the entry name in place
        // of the suffix.
        String elementName = string.Format(StringTable2.Lookup(-2076723146), (Object)prefix, (Object)name);
        writer.efsg(elementName);
        writer.cmuy(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076887482)), entry.bbav());
        writer.cmuy(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076887050)), entry.bbau());
        writer.cmvb(NameBuilder.enbe(prefix, StringTable2.Lookup(-2076791075)), DrawingEnumMaps.FormatWordArtShape(entry.bbaw()));
        writer.efsh(elementName);
    }
}
