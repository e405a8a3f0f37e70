/// <summary>
/// Abstract base holding a label string and an EntryBuffer tag, read and written through plain get
/// and set methods with no checks.
/// </summary>
internal abstract class LabeledItem {
    private string label;
    private EntryBuffer tag;

    internal string GetLabel() {
        return label;
    }

    internal void SetLabel(string value) {
        label = value;
    }

    internal EntryBuffer GetTag() {
        return tag;
    }

    internal void SetTag(EntryBuffer value) {
        tag = value;
    }
}
