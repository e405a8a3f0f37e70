/// <summary>
/// Layout node that holds a string and is attached to a parent through the base constructor.
/// </summary>
internal sealed class TextItem : NamedValueBase {
    internal TextItem(TreeNode<LayoutNode> parent, string value) : base(parent) {
        // Rejects null with ArgumentNullException here, whereas SetText later turns null into an
        // empty string.
        if (value == null) {
            throw new System.ArgumentNullException(StringTable.Lookup(678652542));
        }
        text = value;
    }
    public string GetText2() {
        return text;
    }
    public void SetText(string value) {
        text = value == null ? string.Empty : value;
    }
    public override bool IsValid() {
        return string.IsNullOrEmpty(text);
    }
    public override string ToString() {
        return StringTable.Lookup(678652491);
    }
    public override string As() {
        return StringTable.Lookup(678652491);
    }
}
