/// <summary>
/// Shape record that holds one FontDescriptor link, stored and returned without any checks.
/// </summary>
internal sealed class LinkedItemHolder2:ShapeRecord5 {
    private FontDescriptor link;
    internal FontDescriptor GetLink2() {
        return link;
    }
    internal void SetLink(FontDescriptor value) {
        link=value;
    }
}
