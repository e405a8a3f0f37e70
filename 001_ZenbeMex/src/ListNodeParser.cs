/// <summary>
/// Builds an ItemList7 from the current element's children. Children with the item name are read
/// through ItemReader4. Children that repeat the list's own name are parsed by a recursive
/// ParseList call, so lists can nest to any depth. Children with any other name are skipped.
/// </summary>
internal sealed class ListNodeParser : ElementReaderBase {
    private ListNodeParser(ItemCollections context) : base(context) {
    }

    public static ItemList7 ParseList(ItemCollections context) {
        ListNodeParser parser = new ListNodeParser(context);
        return parser.ParseItems();
    }

    private ItemList7 ParseItems() {
        ItemList7 list = new ItemList7();
        // ReadNextChild is given the list element's name, so the loop stops at the end of that
        // element.
        while (GetReader().ReadNextChild(StringTable2.Lookup(-2076903909))) {
            string name = GetReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076903441)) {
                list.GetItems().Add(ItemReader4.Read(GetContext()));
            }
            else if (name == StringTable2.Lookup(-2076903909)) {
                list.GetItems().Add(ParseList(GetContext()));
            }
        }
        return list;
    }
}
