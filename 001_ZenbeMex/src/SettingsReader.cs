/// <summary>
/// Reads settings elements from an element reader into either a DocumentSettingsState or the
/// document's list of ItemNode2 items. ParseSettingsRoot starts ParsePages at depth 0; ParsePages
/// creates one item per matching child and hands it to ParseItem, which sets its mode, borders and
/// four point values and recurses into ParsePages with depth plus one for nested page elements.
/// Every loop reads children until the end tag of its parent, so elements it does not recognise are
/// skipped with SkipToEnd rather than read into the state.
/// </summary>
internal static class SettingsReader {

    /// <summary>
    /// Values are parsed as hex and those failing StringHelper.IsValid are ignored; a repeated
    /// page-count element overwrites the earlier value while frame options accumulate.
    /// </summary>
    internal static void ParseLayoutSettings(ReaderBase2 reader, DocumentSettingsState state) {
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076394883))) {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076275138)) {
                string value = reader.ReadValueString();
                if (StringHelper.IsValid(value)) {
                    state.DefaultPageCount = ValueConverter8.ParseHexInt(value);
                }
            } else if (name == StringTable2.Lookup(-2076399182)) {
                string value = reader.ReadValueString();
                if (StringHelper.IsValid(value)) {
                    state.FrameOptions.Add(ValueConverter8.ParseHexInt(value));
                }
            }
        }
    }

    internal static void ParseSettingsRoot(DocumentWriter3 writer) {
        ParsePages(writer, 0);
    }

    /// <summary>
    /// Looks only at the current element; a toggle that reads false leaves the previous type in
    /// place, and an unknown element is skipped.
    /// </summary>
    internal static void ParseMultiplePages(DocumentWriter3 writer, DocumentSettingsState state) {
        ReaderBase2 reader = writer.GetReader();
        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076408758)) {
            if (reader.ReadToggle()) {
                state.MultiplePagesType = ZenbeMex.Settings.MultiplePagesType.BookFoldPrinting;
            }
        } else if (name == StringTable2.Lookup(-2076408640)) {
            if (reader.ReadToggle()) {
                state.MultiplePagesType = ZenbeMex.Settings.MultiplePagesType.BookFoldPrintingReverse;
            }
        } else if (name == StringTable2.Lookup(-2076408014)) {
            if (reader.ReadToggle()) {
                state.MultiplePagesType = ZenbeMex.Settings.MultiplePagesType.MirrorMargins;
            }
        } else if (name == StringTable2.Lookup(-2076408026)) {
            if (reader.ReadToggle()) {
                state.MultiplePagesType = ZenbeMex.Settings.MultiplePagesType.TwoPagesPerSheet;
            }
        } else {
            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Under a suppressed load state it flushes a warning and returns without reading any child
    /// elements; otherwise it loops until the end of whatever element is current on entry, and the
    /// item id attribute defaults to -1.
    /// </summary>
    private static void ParsePages(DocumentWriter3 writer, int index) {
        ReaderBase2 reader = writer.GetReader();
        if (writer.GetLoadState().IsSuppressed()) {
            reader.FlushWarning();
            return;
        }
        string parentName = reader.GetLocalName();
        while (reader.ReadUntilElement(parentName)) {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076874210)) {
                ItemNode2 item = new ItemNode2(reader.GetAttributeInt(StringTable2.Lookup(-2076903949), -1));
                item.SetIndex(index);
                // Nested page elements are parsed inside this call and add their items to the same
                // flat list first, so a child item precedes its parent, which is added only after
                // ParseItem returns.
                ParseItem(writer, item, index);
                item.Complete();
                writer.GetDocument().GetItems().Add(item);
            } else {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Maps four border elements to attribute keys 1350, 1370, 1360 and 1380 until the borders
    /// element closes.
    /// </summary>
    private static void ParseBorders(DocumentWriter3 writer, ItemNode2 item) {
        ReaderBase2 reader = writer.GetReader();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076275153))) {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076939414)) {
                item.GetAttributes().SetAttribute(1350, reader.ReadBorder());
            } else if (name == StringTable2.Lookup(-2076799589)) {
                item.GetAttributes().SetAttribute(1370, reader.ReadBorder());
            } else if (name == StringTable2.Lookup(-2076939395)) {
                item.GetAttributes().SetAttribute(1360, reader.ReadBorder());
            } else if (name == StringTable2.Lookup(-2076799633)) {
                item.GetAttributes().SetAttribute(1380, reader.ReadBorder());
            } else {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Reads children until the item element closes; the four point values are converted with the
    /// writer's parse state and stored under keys 1592 to 1595.
    /// </summary>
    private static void ParseItem(DocumentWriter3 writer, ItemNode2 item, int index) {
        ReaderBase2 reader = writer.GetReader();
        ParseState3 parseState = writer.GetParseState();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076874210))) {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076275110)) {
                item.SetMode(ModeFlag.Primary);
            } else if (name == StringTable2.Lookup(-2076275127)) {
                item.SetMode(ModeFlag.Secondary);
            } else if (name == StringTable2.Lookup(-2076275083)) {
                ParsePages(writer, index + 1);
            } else if (name == StringTable2.Lookup(-2076275153)) {
                ParseBorders(writer, item);
            } else if (name == StringTable2.Lookup(-2076275077)) {
                item.GetAttributes().SetAttribute(1592, reader.ReadPointsValue(parseState));
            } else if (name == StringTable2.Lookup(-2076275072)) {
                item.GetAttributes().SetAttribute(1593, reader.ReadPointsValue(parseState));
            } else if (name == StringTable2.Lookup(-2076275051)) {
                item.GetAttributes().SetAttribute(1594, reader.ReadPointsValue(parseState));
            } else if (name == StringTable2.Lookup(-2076275099)) {
                item.GetAttributes().SetAttribute(1595, reader.ReadPointsValue(parseState));
            } else {
                reader.SkipToEnd();
            }
        }
    }
}
