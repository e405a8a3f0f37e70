/// <summary>
/// Selector node whose text form is the conditional-comment closer "&lt;![endif]&gt;".
/// </summary>
internal sealed class EndIfMarker2 : SelectorNode {
    public override string ToString() {
        return "<![endif]>";
    }
}
