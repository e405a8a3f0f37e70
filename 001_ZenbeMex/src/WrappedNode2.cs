/// <summary>
/// Color node holding one optional child converter, and resolving delegates to that child. Clone
/// deep-copies the child before passing the copy to fbvd, and AssignChild just stores the value.
/// The node counts as empty exactly when it has no child, and its kind is always az.fuwv.
/// </summary>
internal sealed class WrappedNode2 : ColorConverter4
{
    private ColorConverter4 child;

    public WrappedNode2() {
    }

    protected override ColorValue2 ProcessChild(IThemeResolver resolver) {
        // A missing child yields ColorValue2.Auto instead of throwing.
        return this.GetChild() == null
            ? ColorValue2.Auto
            : this.GetChild().fbvb(resolver, null);
    }

    public override ColorConverter4 Clone() {
        WrappedNode2 copy = new WrappedNode2();
        if (this.GetChild() != null)
            copy.SetChild(this.GetChild().Clone());

        this.fbvd(copy);
        return copy;
    }

    public override az GetKind() {
        return az.fuwv;
    }

    public override void AssignChild(ColorConverter4 value) {
        this.SetChild(value);
    }

    internal ColorConverter4 GetChild() {
        return this.child;
    }

    internal void SetChild(ColorConverter4 value) {
        this.child = value;
    }

    internal override bool IsEmpty() {
        return this.child == null;
    }
}
