/// <summary>
/// Holds display state for one catalog entry. The item is looked up once by index when the slot is
/// built and then stays fixed, while label, selection flag, size and icon transform are changed by
/// callers through paired getters and setters.
/// </summary>
internal sealed class ItemSlot {
    private EntryInput label;
    private readonly ItemDefinition item;
    private readonly int index;
    private bool selected;
    private System.Drawing.SizeF size;
    private AffineMatrix icon;
    public ItemSlot(int index, ItemCatalog catalog) {
        this.index = index;
        // The entry is read only here, so a later change at this catalog position does not change
        // this slot's item.
        item = catalog.esbi()[index];
    }
    public EntryInput GetLabel() {
        return label;
    }
    public void SetLabel(EntryInput value) {
        label = value;
    }
    public ItemDefinition GetItem() {
        return item;
    }
    public int GetIndex() {
        return index;
    }
    public bool GetSelected() {
        return selected;
    }
    public void SetSelected(bool value) {
        selected = value;
    }
    public System.Drawing.SizeF GetSize() {
        return size;
    }
    public void SetSize(System.Drawing.SizeF value) {
        size = value;
    }
    public AffineMatrix GetIcon() {
        return icon;
    }
    public void SetIcon(AffineMatrix value) {
        icon = value;
    }
}
