/// <summary>
/// Holds a fixed integer id plus settable name, description and label strings. Equality and hash
/// code use only the id, so records with the same id compare equal whatever their text.
/// </summary>
internal sealed class ItemRecord {
    private readonly int id;

    private string name;

    private string description;

    private string label;

    public ItemRecord(int id) {
        this.id = id;
    }

    public int GetId() {
        return id;
    }

    public string GetName() {
        return name;
    }

    public void SetName(string value) {
        name = value;
    }

    public string GetDescription() {
        return description;
    }

    public void SetDescription(string value) {
        description = value;
    }

    public string GetLabel() {
        return label;
    }

    public void SetLabel(string value) {
        label = value;
    }

    /// <summary>
    /// The as-cast gives null for both a null argument and a non-ItemRecord argument, so either
    /// case returns false.
    /// </summary>
    public override bool Equals(object obj) {
        ItemRecord other = obj as ItemRecord;
        if (other == null) {
            return false;
        }
        return GetId().Equals(other.GetId());
    }

    public override int GetHashCode() {
        return GetId().GetHashCode();
    }
}
