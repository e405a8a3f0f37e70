/// <summary>
/// Represents the "figure" element. It reports Flow both as its own category and as the content it
/// accepts. A FigCaptionElement child is accepted outright, while every other child is left to the
/// base rule. Cloning creates a new FigureElement and copies its attributes through
/// AttributeCollection2.CopyExcept; no child nodes are copied here.
/// </summary>
internal sealed class FigureElement : ParentElement {
    public const string TagName = "figure";

    public override string GetTagName() {
        return TagName;
    }

    public override ElementCategory GetNodeType() {
        return ElementCategory.Flow;
    }

    protected internal override ElementCategory ContentCategory() {
        return ElementCategory.Flow;
    }

    public override ErrorMessage ValidateChild<T>(T node) {
        if (node != null && node is FigCaptionElement) {
            return ErrorMessage.Empty;
        }
        return base.ValidateChild(node);
    }

    protected internal override CssNodeBase CloneNode() {
        FigureElement clone = new FigureElement();
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
