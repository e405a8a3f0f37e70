/// <summary>
/// Static helpers that write chart data through the XmlWriter returned by ChartContext3.clni().
/// WriteObject writes one element with up to nine optional properties. WriteArray writes one
/// element per label pair. WriteItems writes event items inside a fixed wrapper element. Each
/// returns without writing anything when its input is null, and the two array writers do the same
/// for an empty array.
/// </summary>
internal static class ObjectWriter
{
    internal static void WriteObject(string name, FootnoteElement element, ChartContext3 context)
    {
        if (element == null)
        {
            return;
        }
        XmlWriter writer = context.clni();
        // The prefix is the text before the first colon. For "c:foo" it is "c", and a name with no
        // colon gives the whole name.
        string prefix = name.Split(new char[1] { ':' })[0];
        writer.efsg(name);
        // Kinds 0 to 8 are written in this fixed order and each is left out when its value is
        // null. If all are null, only the start and end tags are written.
        WriteProperty((jnz)0, element, writer, prefix);
        WriteProperty((jnz)1, element, writer, prefix);
        WriteProperty((jnz)2, element, writer, prefix);
        WriteProperty((jnz)3, element, writer, prefix);
        WriteProperty((jnz)4, element, writer, prefix);
        WriteProperty((jnz)5, element, writer, prefix);
        WriteProperty((jnz)6, element, writer, prefix);
        WriteProperty((jnz)7, element, writer, prefix);
        WriteProperty((jnz)8, element, writer, prefix);
        writer.efsh(name);
    }

    /// <summary>
    /// Each case formats a table string with the prefix to make the element name, and writes the
    /// value under one shared attribute name. Kinds 1 and 2 must hold an OptionValue and write its
    /// abti(). Kinds 4 to 8 must hold the matching flag-set type and write it through
    /// FlagSetConverter. Any other kind writes nothing.
    /// </summary>
    private static void WriteProperty(jnz kind, FootnoteElement element, XmlWriter writer, string prefix)
    {
        object value = element.bkok(kind);
        if (value == null)
        {
            return;
        }
        switch (kind)
        {
            default:
                return;
            case (jnz)0:
                writer.cmuy(string.Format(StringTable2.Lookup(-2076337293), prefix), StringTable2.Lookup(-2076800189), value);
                return;
            case (jnz)1:
                writer.cmuy(string.Format(StringTable2.Lookup(-2076337312), prefix), StringTable2.Lookup(-2076800189), ((OptionValue)value).abti());
                return;
            case (jnz)2:
                writer.cmuy(string.Format(StringTable2.Lookup(-2076337264), prefix), StringTable2.Lookup(-2076800189), ((OptionValue)value).abti());
                return;
            case (jnz)3:
                writer.cmuy(string.Format(StringTable2.Lookup(-2076337273), prefix), StringTable2.Lookup(-2076800189), value);
                return;
            case (jnz)4:
                writer.cmuy(string.Format(StringTable2.Lookup(-2076337233), prefix), StringTable2.Lookup(-2076800189), FlagSetConverter.FormatFlagSet09((FlagSet09)value));
                return;
            case (jnz)5:
                writer.cmuy(string.Format(StringTable2.Lookup(-2076337191), prefix), StringTable2.Lookup(-2076800189), FlagSetConverter.FormatFlagSet10((FlagSet10)value));
                return;
            case (jnz)6:
                writer.cmuy(string.Format(StringTable2.Lookup(-2076337204), prefix), StringTable2.Lookup(-2076800189), FlagSetConverter.FormatFlagSet11((FlagSet11)value));
                return;
            case (jnz)7:
                writer.cmuy(string.Format(StringTable2.Lookup(-2076337166), prefix), StringTable2.Lookup(-2076800189), FlagSetConverter.FormatFlagSet12((ChoiceSetTen)value));
                return;
            case (jnz)8:
                writer.cmuy(string.Format(StringTable2.Lookup(-2076337184), prefix), StringTable2.Lookup(-2076800189), FlagSetConverter.FormatFlagSet13((FlagSet13)value));
                return;
        }
    }

    /// <summary>
    /// Writes no wrapper element: each item gets its own element with this name. The title goes
    /// through cmvb and the description through the two-argument efsh overload.
    /// </summary>
    internal static void WriteArray(string name, LabelPair[] items, ChartContext3 context)
    {
        if (items == null || items.Length == 0)
        {
            return;
        }
        XmlWriter writer = context.clni();
        foreach (LabelPair item in items)
        {
            writer.efsg(name);
            writer.cmvb(StringTable2.Lookup(-2076327480), item.GetTitle());
            writer.efsh(StringTable2.Lookup(-2076800189), item.GetDescription());
            writer.efsh(name);
        }
    }

    /// <summary>
    /// All items share one wrapper element. Each item adds one cmuy call carrying bncj and bnck
    /// under two fixed attribute names.
    /// </summary>
    internal static void WriteItems(EventItem[] items, ChartContext3 context)
    {
        if (items == null || items.Length == 0)
        {
            return;
        }
        XmlWriter writer = context.clni();
        writer.efsg(StringTable2.Lookup(-2076337656));
        foreach (EventItem item in items)
        {
            writer.cmuy(StringTable2.Lookup(-2076337601), StringTable2.Lookup(-2076907344), item.bncj(), StringTable2.Lookup(-2076312805), item.bnck());
        }
        writer.efsh(StringTable2.Lookup(-2076337656));
    }
}
