/// <summary>
/// Holds a tag's id, type, name, category and raw bytes, all set once through private setters in
/// the constructor. Only the data can be replaced later, through the internal SetData. The
/// protected propertyValue is never assigned here, so GetPropertyValue returns whatever a derived
/// class stores, or null.
/// </summary>
internal abstract class MetadataTag {
    protected GalnoRas.Metadata.Common.PropertyValue propertyValue;
    private DeclarationValueKind category;
    private int tagId;
    private int tagType;
    private string name;
    private byte[] data;
    protected MetadataTag(int tagId, int tagType, string name, byte[] data, DeclarationValueKind category) {
        SetTagId(tagId);
        SetTagType(tagType);
        SetName(name);
        SetData(data);
        SetCategory(category);
    }
    public DeclarationValueKind GetCategory() {
        return category;
    }
    private void SetCategory(DeclarationValueKind value) {
        category = value;
    }
    public int GetTagId() {
        return tagId;
    }
    private void SetTagId(int value) {
        tagId = value;
    }
    public int GetTagType() {
        return tagType;
    }
    private void SetTagType(int value) {
        tagType = value;
    }
    public string GetName() {
        return name;
    }
    private void SetName(string value) {
        name = value;
    }
    public GalnoRas.Metadata.Common.PropertyValue GetPropertyValue() {
        return propertyValue;
    }
    /// <summary>
    /// Returns the stored array itself, so changes a caller makes to it are seen by this tag.
    /// </summary>
    internal byte[] GetData() {
        return data;
    }
    internal void SetData(byte[] value) {
        data = value;
    }
}
