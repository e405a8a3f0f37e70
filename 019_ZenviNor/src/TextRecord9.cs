/// <summary>
/// Carries a title, a description, a payload byte array, a tag and a stored kind byte, each with
/// plain accessors that assign directly. The stored kind is read through GetKind4, not through the
/// GetKind override.
/// </summary>
internal sealed class TextRecord9 : StyledElement {
    private string title;
    private string description;
    private byte[] payload;
    private byte tag;
    private byte kind;
    internal string GetTitle() {
        return title;
    }
    internal void SetTitle(string value) {
        title = value;
    }
    internal string GetDescription() {
        return description;
    }
    internal void SetDescription(string value) {
        description = value;
    }
    internal byte[] GetPayload() {
        return payload;
    }
    internal void SetPayload(byte[] value) {
        payload = value;
    }
    internal byte GetTag() {
        return tag;
    }
    internal void SetTag(byte value) {
        tag = value;
    }
    internal byte GetKind4() {
        return kind;
    }
    internal void SetKind(byte value) {
        kind = value;
    }
    /// <summary>
    /// Always returns the byte code of 'f', which is 102, no matter what SetKind stored.
    /// </summary>
    internal override byte GetKind() {
        return System.Convert.ToByte('f');
    }
}
