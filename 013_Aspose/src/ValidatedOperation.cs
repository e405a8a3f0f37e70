/// <summary>
/// Apply casts the header to ElementNode, calls kpm on its d() result, then runs ApplyCore;
/// CanApply always returns true.
/// </summary>
internal abstract class ValidatedOperation : HandlerOwner {
    protected abstract void ApplyCore(ElementNode d, DrawingState v);
    protected ValidatedOperation() {
    }
    public override void Apply(FileHeader3 d, DrawingState v) {
        ElementNode node = (ElementNode)d;
        node.d().kpm();
        ApplyCore(node, v);
    }
    internal override bool CanApply(FileHeader3 d, DrawingState v) {
        return true;
    }
}
