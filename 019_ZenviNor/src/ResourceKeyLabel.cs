/// <summary>
/// Holds a key and a label string with plain getters and setters, and reports the kind byte 'J'
/// from GetKind.
/// </summary>
internal sealed class ResourceKeyLabel : StyledElement {
    private string key;
    private string label;
    internal string GetKey() {
        return key;
    }
    internal void SetKey(string path) {
        key = path;
    }
    internal string GetLabel() {
        return label;
    }
    internal void SetLabel(string path) {
        label = path;
    }
    internal override byte GetKind() {
        return (byte)'J';
    }
}
