/// <summary>
/// A LayoutElement over an ItemView whose default kind is always nv.Group.
/// </summary>
internal sealed class NodeKindProvider : LayoutElement {
    public NodeKindProvider(ItemView view) : base(view) {
    }
    public override nv GetDefaultKind() {
        return nv.Group;
    }
}
