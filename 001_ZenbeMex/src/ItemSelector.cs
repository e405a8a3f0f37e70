/// <summary>
/// Holds a fixed list of primary items, plus a list of named items and a selected item that Assign
/// replaces together. The index lookups search only the primary list, matching each item's cxhl()
/// against a name from the string table.
/// </summary>
internal sealed class ItemSelector {
    private readonly System.Collections.Generic.IList<IItem> primaryItems;
    /// <summary>
    /// Both this field and selectedItem stay null until Assign is called.
    /// </summary>
    private System.Collections.Generic.IList<INamedItem> secondaryItems;
    private INamedItem selectedItem;

    public ItemSelector(System.Collections.Generic.IList<IItem> items) {
        primaryItems = items;
    }

    /// <summary>
    /// Sets the list before the selection. The selection is stored as given and not checked against
    /// the list.
    /// </summary>
    public void Assign(System.Collections.Generic.IList<INamedItem> items, INamedItem selected) {
        SetSecondaryItems(items);
        SetSelectedItem(selected);
    }

    public int FindPrimaryIndex() {
        return FindIndex(StringTable2.Lookup(-2076912179));
    }

    public int FindSecondaryIndex() {
        return FindIndex(StringTable2.Lookup(-2076912134));
    }

    public int FindTertiaryIndex() {
        return FindIndex(StringTable2.Lookup(-2076912137));
    }

    /// <summary>
    /// Linear scan using ordinal string equality. It returns the first matching index, so with
    /// duplicate names the earliest item wins, and -1 when nothing matches.
    /// </summary>
    private int FindIndex(string name) {
        for (int index = 0; index < GetPrimaryItems().Count; index++) {
            if (GetPrimaryItems()[index].cxhl() == name) {
                return index;
            }
        }
        return -1;
    }

    public System.Collections.Generic.IList<IItem> GetPrimaryItems() {
        return primaryItems;
    }

    public System.Collections.Generic.IList<INamedItem> GetSecondaryItems() {
        return secondaryItems;
    }

    private void SetSecondaryItems(System.Collections.Generic.IList<INamedItem> items) {
        secondaryItems = items;
    }

    public INamedItem GetSelectedItem() {
        return selectedItem;
    }

    private void SetSelectedItem(INamedItem item) {
        selectedItem = item;
    }
}
