/// <summary>
/// Reads label headers, item lists and option sets from a ReaderBase2 positioned on an element.
/// ReadItems loops over child elements until the enclosing element named by a looked-up string
/// ends. It turns matching children into EventItems through a private instance that shares the same
/// reader, and skips the rest. ReadOptions walks the children of whatever element is current,
/// dispatching on each child's name to set a flag, an option value or a parsed flag set, and
/// skipping unknown names.
/// </summary>
internal sealed class ItemReader3 : ReaderBase {
    private readonly ReaderBase2 reader;
    private ItemReader3(ReaderBase2 reader) {
        this.reader = reader;
    }
    internal static LabelPair ReadHeader(ReaderBase2 reader) {
        LabelPair label = new LabelPair();
        // The title comes from a named attribute with an empty default. The description comes from
        // ReadAttribute, also with an empty default.
        label.SetTitle(reader.GetAttribute(StringTable2.Lookup(-2076327480), string.Empty));
        label.SetDescription(reader.ReadAttribute(string.Empty));
        return label;
    }

    internal static EventItem[] ReadItems(ReaderBase2 reader) {
        ItemReader3 itemReader = new ItemReader3(reader);
        System.Collections.Generic.List<EventItem> items = new System.Collections.Generic.List<EventItem>();
        // The loop ends once ReadNextElement returns false for the looked-up enclosing name.
        while (reader.ReadNextElement(StringTable2.Lookup(-2076313486))) {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076322873))
            {
                items.Add(itemReader.ReadItem());
            } else {
                // Unrecognised children are skipped rather than failing the whole read.
                ReaderBase.SkipElement(reader);
            }
        }
        // With no matching children this returns an empty array, not null.
        return items.ToArray();
    }

    private EventItem ReadItem() {
        EventItem item = new EventItem();
        item.SetValue(reader.GetAttribute(StringTable2.Lookup(-2076907344), string.Empty));
        // The second attribute falls back to a looked-up default string, so Parse always receives
        // text. Both the raw text and the parsed number go to SetValue overloads.
        item.SetValue(NumberFormatter3.Parse(reader.GetAttribute(StringTable2.Lookup(-2076312805), StringTable2.Lookup(-2076847721))));
        return item;
    }

    internal static FootnoteElement ReadOptions(ReaderBase2 reader) {
        string name;
        FootnoteElement options = new FootnoteElement();
        // The end name is captured from the current element, so the loop reads only that element's
        // children.
        string endName = reader.GetLocalName();
        while (reader.ReadNextElement(endName)) {
            name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076769821)) {
                // Boolean options read with false as the default.
                options.Set(reader.ReadFlag(false));
            } else if (name == StringTable2.Lookup(-2076769835)) {
                options.Set(new OptionValue(reader.ReadAttribute(-1)));
            } else if (name == StringTable2.Lookup(-2076769855)) {
                options.SetAlternate(new OptionValue(reader.ReadAttribute(-1)));
            } else if (name == StringTable2.Lookup(-2076312815)) {
                options.SetAlternate(reader.ReadFlag(false));
            } else if (name == StringTable2.Lookup(-2076849706)) {
                // Each flag-set element is parsed by its own FlagSetConverter method, using a
                // looked-up default attribute value.
                options.Set(FlagSetConverter.ParseFlagSet09(reader.ReadAttribute(StringTable2.Lookup(-2076766511))));
            } else if (name == StringTable2.Lookup(-2076769796)) {
                options.Set(FlagSetConverter.ParseFlagSet10(reader.ReadAttribute(StringTable2.Lookup(-2076766511))));
            } else if (name == StringTable2.Lookup(-2076769868)) {
                options.Set(FlagSetConverter.ParseFlagSet11(reader.ReadAttribute(StringTable2.Lookup(-2076887574))));
            } else if (name == StringTable2.Lookup(-2076769862)) {
                options.Set(FlagSetConverter.ParseFlagSet12(reader.ReadAttribute(StringTable2.Lookup(-2076936680))));
            } else if (name == StringTable2.Lookup(-2076770276)) {
                options.Set(FlagSetConverter.ParseFlagSet13(reader.ReadAttribute(StringTable2.Lookup(-2076936405))));
            } else {
                // Unknown option elements are skipped, so new child names do not break parsing.
                ReaderBase.SkipElement(reader);
            }
        }
        return options;
    }
}
