/// <summary>
/// Node type whose GetKind always reports NodeKind3.Element; it adds no other behaviour.
/// </summary>
internal sealed class FixedKindSource : ElementNode3 {
    public FixedKindSource() {
    }

    internal override NodeKind3 GetKind() {
        return NodeKind3.Element;
    }
}
