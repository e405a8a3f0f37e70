/*
 * Reads child elements of one name into a PendingItemsHolder. Any other child name throws. For
 * each item, a type attribute picks the result: three values build a LayoutState5 with a style and
 * layout attributes, one value builds a FlaggedNode2 with only a style, and any other value throws
 * with the value in the message. Parse builds a fresh parser over the collections for each call.
 */
using System;

internal sealed class ItemParser : XmlParserBase
{
    private ItemParser(ItemCollections collections) : base(collections)
    {
    }

    public static PendingItemsHolder Parse(ItemCollections collections)
    {
        ItemParser parser = new ItemParser(collections);
        return parser.ParseItems();
    }

    private PendingItemsHolder ParseItems()
    {
        PendingItemsHolder holder = new PendingItemsHolder();
        while (this.Reader().MoveToChild(StringTable2.Lookup(-2076903884)))
        {
            string text = this.Reader().LocalName();
            string text2 = text;
            if (text2 == StringTable2.Lookup(-2076903566))
            {
                // Items are added in document order.
                holder.GetItems().Add(this.ParseItem());
            }
            else
            {
                throw new ProcessingException9(StringTable2.Lookup(-2076907373));
            }
        }
        return holder;
    }

    private ItemBase ParseItem()
    {
        // The default passed here is one of the three layout values, so an item with no type
        // attribute is parsed as a layout.
        string text = this.Reader().ReadAttribute(StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2076907347));
        if (text == StringTable2.Lookup(-2076907297) || text == StringTable2.Lookup(-2076907347) || text == StringTable2.Lookup(-2076907319))
        {
            return this.ParseLayout();
        }
        if (!(text == StringTable2.Lookup(-2076907324)))
        {
            throw new ProcessingException9(string.Format(StringTable2.Lookup(-2076907274), text));
        }
        return this.ParseFlagged();
    }

    private FlaggedNode2 ParseFlagged()
    {
        return new FlaggedNode2(this.ReadStyle());
    }

    private LayoutState5 ParseLayout()
    {
        LayoutState5 layout = new LayoutState5(this.ReadStyle());
        this.ReadLayout(layout);
        return layout;
    }

    private void ReadLayout(LayoutState5 layout)
    {
        string text = this.Reader().ReadAttribute(StringTable2.Lookup(-2076904209), string.Empty);
        layout.Kind(LookupTables2.GetBreakKind(text));
        // A missing maximum or minimum attribute becomes NaN rather than zero.
        layout.MaximumValue(this.Reader().ReadAttribute(StringTable2.Lookup(-2076906731), double.NaN));
        layout.MinimumValue(this.Reader().ReadAttribute(StringTable2.Lookup(-2076906749), double.NaN));
        // The comparison ignores case. A match overrides the kind set from the lookup above with
        // BreakKind.Custom, so this check has to come after that line.
        if (string.Equals(this.Reader().ReadAttribute(StringTable2.Lookup(-2076906695), StringTable2.Lookup(-2076906705)), StringTable2.Lookup(-2076906715), StringComparison.OrdinalIgnoreCase))
        {
            layout.Kind(BreakKind.Custom);
        }
    }

    private ParagraphStyle ReadStyle()
    {
        // A missing style attribute is looked up as the empty string.
        return LookupTables2.GetParagraphStyle(this.Reader().ReadAttribute(StringTable2.Lookup(-2076914704), string.Empty));
    }
}
